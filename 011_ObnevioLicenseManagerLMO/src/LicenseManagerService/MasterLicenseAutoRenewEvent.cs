using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MasterLicenseAutoRenewEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public int Status { get; set; }
    }
}
