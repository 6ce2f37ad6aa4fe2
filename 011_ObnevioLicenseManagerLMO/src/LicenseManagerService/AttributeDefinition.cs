using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AttributeDefinition
    {
        public int DataType { get; set; }
        public int ID { get; set; }
        public string URI { get; set; }
    }
}
