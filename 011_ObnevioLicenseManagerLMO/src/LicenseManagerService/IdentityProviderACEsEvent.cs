using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class IdentityProviderACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public int IdentityProviderID { get; set; }
    }
}
