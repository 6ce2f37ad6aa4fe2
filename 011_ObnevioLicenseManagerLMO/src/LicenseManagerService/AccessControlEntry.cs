using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AccessControlEntry
    {
        public int ACEType { get; set; }
        public int AccessMask { get; set; }
        public string AccountNameHint { get; set; }
        public int AccountTypeHint { get; set; }
        public string SID { get; set; }
    }
}
