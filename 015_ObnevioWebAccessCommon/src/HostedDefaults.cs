using System.Configuration;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Defaults of the hosted service: the lowest intensity (percent) of group watermarks
    /// (appSettings "WatermarkIntensity", 20 when not set).
    /// </summary>
    public partial class HostedDefaults
    {
        public static HostedDefaults GetHostedDefaults()
        {
            return new HostedDefaults();
        }

        public int WatermarkIntensity
        {
            get { return WebServerUtil.GetWebConfigInt("WatermarkIntensity", 20, 0, 100); }
        }

        /// <summary>The import profile a user gets when theirs is removed (appSettings "DefaultImportProfile", none when not set).</summary>
        public string DefaultImportProfile
        {
            get { return ConfigurationManager.AppSettings["DefaultImportProfile"] ?? ""; }
        }
    }
}
