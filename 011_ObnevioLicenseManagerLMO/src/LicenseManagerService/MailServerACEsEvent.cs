using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailServerACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public int ServerID { get; set; }
    }
}
