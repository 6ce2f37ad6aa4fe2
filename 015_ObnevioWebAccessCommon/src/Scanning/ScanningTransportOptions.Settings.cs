namespace Obnevio.WebAccess.Common.Scanning
{
    public partial class ScanningTransportOptions
    {
        /// <summary>Options with the settings and no key.</summary>
        public ScanningTransportOptions(ScanningTransportSettings settings)
            : this(settings, string.Empty)
        {
        }
    }
}
