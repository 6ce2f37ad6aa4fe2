/*
 * Holds a transport settings value and a key string, with a shared Default instance built by the
 * parameterless constructor, which chains with ScanningTransportSettings.None.
 */
namespace Obnevio.WebAccess.Common.Scanning
{
    public partial class ScanningTransportOptions
    {
        public static ScanningTransportOptions Default;
        static ScanningTransportOptions()
        {
            Default = new ScanningTransportOptions();
        }
        private ScanningTransportSettings settings;
        /// <summary>
        /// Stays an empty string rather than null until a constructor or Key sets it.
        /// </summary>
        private string key = string.Empty;

        public ScanningTransportOptions()
            : this(ScanningTransportSettings.None)
        {

        }

        public ScanningTransportOptions(ScanningTransportSettings settings, string key)
        {
            this.settings = settings;
            this.key = key;
        }

        public ScanningTransportSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Shows only the settings; the key is left out of the text.
        /// </summary>
        public override string ToString()
        {
            return settings.ToString();
        }
    }
}
