using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SortCondition
    {
        public string FieldName { get; set; }
        public bool Reverse { get; set; }
    }
}
