using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailNotificationTemplateEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public MailNotificationTemplate MailNotificationTemplate { get; set; }
    }
}
