using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class GroupEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Group Group { get; set; }
    }
}
