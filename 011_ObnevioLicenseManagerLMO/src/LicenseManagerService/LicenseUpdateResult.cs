using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class LicenseUpdateResult
    {
        public MasterLicense NewMasterLicense { get; set; }
        public LicenseUsageErrorInfo[] LicenseUsageErrorList { get; set; }
    }
}
