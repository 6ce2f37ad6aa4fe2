using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailServerEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public MailServer MailServer { get; set; }
    }
}
