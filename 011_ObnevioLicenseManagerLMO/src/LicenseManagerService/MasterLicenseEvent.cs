using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MasterLicenseEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Guid NewGuid { get; set; }
        public Guid OldGuid { get; set; }
    }
}
