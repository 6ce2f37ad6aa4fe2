using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ClaimDefinitionACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public int ClaimDefinitionID { get; set; }
    }
}
