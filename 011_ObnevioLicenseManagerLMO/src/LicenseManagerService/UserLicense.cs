using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class UserLicense
    {
        public DateTime? Expiration { get; set; }
        public Guid Guid { get; set; }
        public int Instances { get; set; }
        public string Name { get; set; }
        public string[] Restrictions { get; set; }
    }
}
