using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailNotificationTemplateACEsEvent
    {
        public AccessControlEntry[] ACEs { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public int TemplateID { get; set; }
    }
}
