using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class UserImportResult
    {
        public string Error { get; set; }
        public string Name { get; set; }
        public string SID { get; set; }
    }
}
