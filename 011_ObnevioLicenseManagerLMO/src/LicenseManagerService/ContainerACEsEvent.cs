using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public int ContainerID { get; set; }
    }
}
