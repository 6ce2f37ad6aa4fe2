using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SidAndName
    {
        public string Name { get; set; }
        public string Namespace { get; set; }
        public string SID { get; set; }
    }
}
