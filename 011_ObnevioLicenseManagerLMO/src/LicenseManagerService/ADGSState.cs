using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ADGSState
    {
        public DateTime? LastAttempted { get; set; }
        public int? State { get; set; }
    }
}
