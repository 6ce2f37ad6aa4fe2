using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ApplicationACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public Guid ApplicationUuid { get; set; }
        public AuditEvent AuditEvent { get; set; }
    }
}
