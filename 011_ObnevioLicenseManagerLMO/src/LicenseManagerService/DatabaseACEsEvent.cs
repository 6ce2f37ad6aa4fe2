using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class DatabaseACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
    }
}
