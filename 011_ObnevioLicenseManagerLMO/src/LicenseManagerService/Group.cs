using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class Group
    {
        public string Comments { get; set; }
        public int ContainerID { get; set; }
        public string EffectiveNamespace { get; set; }
        public int Flags { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string SIDString { get; set; }
    }
}
