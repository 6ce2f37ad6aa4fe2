using System;

namespace Web.Util.Cloud
{
    /// <summary>
    /// Associated apps configuration of one repository, stored as XML by LaserApp.
    /// </summary>
    [Serializable]
    public class WebLaserAppConfigure
    {
        public LaserAppConfiguration Configuration = new LaserAppConfiguration();

        /// <summary>The settings the associated apps read: where the web app is, and what they log.</summary>
        [Serializable]
        public class LaserAppConfiguration
        {
            public LaserAppPath Path = new LaserAppPath();
            public LaserAppFeatures Features = new LaserAppFeatures();
        }

        [Serializable]
        public class LaserAppPath
        {
            public string ObnevioWebAccessURL;
        }

        [Serializable]
        public class LaserAppFeatures
        {
            public string EnableApplicationLogging;
            public string NotificationLevel;
        }
    }
}
