using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class LicenseUsageErrorInfo
    {
        public int AllocatedAmount { get; set; }
        public string ContextHint { get; set; }
        public Guid LicenseBlockUuid { get; set; }
        public int LicensedAmount { get; set; }
        public string ResourceNameHint { get; set; }
        public Guid ResourceUuid { get; set; }
    }
}
