using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class HostACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public int HostID { get; set; }
    }
}
