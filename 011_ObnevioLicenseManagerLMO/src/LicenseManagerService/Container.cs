using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class Container
    {
        public string EffectiveNamespace { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public string Namespace { get; set; }
        public int ParentID { get; set; }
    }
}
