using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ApplicationLimit
    {
        public bool AcceptConns { get; set; }
        public string[] AddOns { get; set; }
        public bool AllowKeyedConcurrentLicenses { get; set; }
        public bool AllowLfLic { get; set; }
        public bool AllowLfLicx { get; set; }
        public bool AllowMultiplePublicPortalBlocks { get; set; }
        public bool AllowRepositoryNamedUsers { get; set; }
        public bool AllowSubmitterUsers { get; set; }
        public Dictionary<string, string[]> Bundles { get; set; }
        public DateTime? Expiration { get; set; }
        public Dictionary<string, int?> Features { get; set; }
        public int? Instances { get; set; }
        public Guid[] LicenseLinks { get; set; }
        public string MaximumVersion { get; set; }
        public string MinimumVersion { get; set; }
        public string[] Modules { get; set; }
        public string Name { get; set; }
        public bool NoNamedUsers { get; set; }
        public bool NoRegistration { get; set; }
        public int? PageLimit { get; set; }
        public Dictionary<Guid, int> PooledResources { get; set; }
        public int ProductID { get; set; }
        public Dictionary<int, int> PublicPortalBlocks { get; set; }
        public bool RequiresConn { get; set; }
        public bool RequiresFingerprint { get; set; }
        public bool RequiresUniqueSerial { get; set; }
        public string Serial { get; set; }
        public SubscriptionProtocol[] SubscriptionProtocols { get; set; }
        public bool TallyFeatures { get; set; }
        public Guid Uuid { get; set; }
        public string Version { get; set; }
    }
}
