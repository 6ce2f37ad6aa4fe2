using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class Application
    {
        public Guid ApplicationUuid { get; set; }
        public string Comments { get; set; }
        public bool EnableSubscription { get; set; }
        public int HostID { get; set; }
        public string[] InstanceFeatures { get; set; }
        public Dictionary<Guid, int> KeyedConcurrentLicenses { get; set; }
        public Guid LicenseBlockUuid { get; set; }
        public int LicensingType { get; set; }
        public int ListeningPort { get; set; }
        public Dictionary<Guid, int> NamedUserLicenses { get; set; }
        public bool NotificationCustomConfigEnabled { get; set; }
        public int NotificationDeliveryType { get; set; }
        public string NotificationEndpoint { get; set; }
        public int NotificationMask { get; set; }
        public int NotificationProtocol { get; set; }
        public Dictionary<Guid, int> PooledResources { get; set; }
        public Dictionary<int, int> PublicPortalBlocks { get; set; }
        public Version Version { get; set; }
    }
}
