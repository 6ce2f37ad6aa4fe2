using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MasterLicense
    {
        public Dictionary<Guid, ApplicationLimit> ApplicationLimits { get; set; }
        public string Company { get; set; }
        public string[] DomainNames { get; set; }
        public string EncryptedKey { get; set; }
        public DateTime? Expiration { get; set; }
        public string[] Features { get; set; }
        public string HostFingerprint { get; set; }
        public string HostID { get; set; }
        public KeyedConcurrentLicense[] KeyedConcurrentLicenses { get; set; }
        public int LicenseFeaturesMask { get; set; }
        public Guid[] LicenseTypeOrder { get; set; }
        public Dictionary<Guid, int> NamedUserLicenses { get; set; }
        public Dictionary<Guid, Dictionary<int, Guid>> PublicPortalBlockSizeToGuidMap { get; set; }
        public Dictionary<Guid, string[]> Restrictions { get; set; }
        public Guid SiteGuid { get; set; }
        public Dictionary<Guid, Dictionary<Guid, string>> TalliedFeatureGuidToNameMap { get; set; }
        public Dictionary<Guid, Dictionary<string, Guid>> TalliedFeatureNameToGuidMap { get; set; }
        public string User { get; set; }
        public Dictionary<Guid, string> UserLicenseNames { get; set; }
        public UserLicense[] UserLicenses { get; set; }
    }
}
