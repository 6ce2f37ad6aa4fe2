using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class KeyedConcurrentLicense
    {
        public int FullLicenseCount { get; set; }
        public Guid FullLicenseUuid { get; set; }
        public string Key { get; set; }
        public string[] Restrictions { get; set; }
        public int RetrievalLicenseCount { get; set; }
        public Guid RetrievalLicenseUuid { get; set; }
    }
}
