using System.Configuration;
using System.IO;

namespace Obnevio.OfficePlugin.Base.Utility
{
    /// <summary>
    /// The add-ins' settings: appSettings of Obnevio.OfficePlugin.dll.config beside this assembly,
    /// read afresh each time so that an edited file counts at once.
    /// </summary>
    public static class OPSettings
    {
        public static string Get(string key)
        {
            var path = typeof(OPSettings).Assembly.Location + ".config";
            if (!File.Exists(path))
                return string.Empty;
            var map = new ExeConfigurationFileMap { ExeConfigFilename = path };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            var element = config.AppSettings.Settings[key];
            return element == null ? string.Empty : element.Value ?? string.Empty;
        }

        public static string ServiceUrl { get { return Get("ServiceUrl"); } }
        public static string Repository { get { return Get("Repository"); } }
        public static string SharingKey { get { return Get("SharingKey"); } }
        public static string UserName { get { return Get("UserName"); } }
        public static string CloudUrl { get { return Get("CloudUrl"); } }
        public static string NotificationUrl { get { return Get("NotificationUrl"); } }

        public static int MonitorInterval
        {
            get
            {
                int seconds;
                return int.TryParse(Get("MonitorInterval"), out seconds) && seconds > 0 ? seconds : 3;
            }
        }
    }
}
