using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerUpdateHelper
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Namespace { get; set; }
    }
}
