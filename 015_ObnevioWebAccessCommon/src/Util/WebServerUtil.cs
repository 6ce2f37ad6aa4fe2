using System.Configuration;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Numbers read from the web app's appSettings.
    /// </summary>
    public static partial class WebServerUtil
    {
        /// <summary>The setting as a number within [min, max], or the default when it is missing or not a number.</summary>
        public static int GetWebConfigInt(string name, int defaultValue, int min, int max)
        {
            int value;
            if (!int.TryParse(ConfigurationManager.AppSettings[name], out value))
            {
                return defaultValue;
            }
            return value < min ? min : value > max ? max : value;
        }
    }
}
