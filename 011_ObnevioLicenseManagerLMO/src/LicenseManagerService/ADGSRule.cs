using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ADGSRule
    {
        public int Action { get; set; }
        public int ContainerID { get; set; }
        public string DisplayName { get; set; }
        public string DistinguishedName { get; set; }
        public int Flags { get; set; }
        public int ID { get; set; }
        public Guid[] LicenseTypes { get; set; }
        public int Ordinal { get; set; }
        public int ProviderID { get; set; }
    }
}
