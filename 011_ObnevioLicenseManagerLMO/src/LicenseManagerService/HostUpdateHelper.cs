using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class HostUpdateHelper
    {
        public int ID { get; set; }
        public string Comments { get; set; }
        public string Fingerprint1 { get; set; }
        public string Fingerprint2 { get; set; }
        public string MACAddress { get; set; }
        public string Name { get; set; }
    }
}
