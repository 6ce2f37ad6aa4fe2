using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailNotificationTemplate
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string Text { get; set; }
    }
}
