using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class GroupUpdateHelper
    {
        public string Comments { get; set; }
        public int? ContainerID { get; set; }
        public int? Flags { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
