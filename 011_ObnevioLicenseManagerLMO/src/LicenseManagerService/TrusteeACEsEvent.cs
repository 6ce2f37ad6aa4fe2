using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TrusteeACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public string TrusteeSID { get; set; }
    }
}
