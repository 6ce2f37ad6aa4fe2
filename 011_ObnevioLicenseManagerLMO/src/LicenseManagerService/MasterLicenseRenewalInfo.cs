using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MasterLicenseRenewalInfo
    {
        public byte[] MasterLicense { get; set; }
        public DateTime RenewalTime { get; set; }
        public int Status { get; set; }
    }
}
