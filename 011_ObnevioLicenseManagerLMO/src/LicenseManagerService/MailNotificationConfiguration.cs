using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailNotificationConfiguration
    {
        public int? MailServerID { get; set; }
        public string ServerName { get; set; }
        public int? TemplateID { get; set; }
        public string TemplateName { get; set; }
    }
}
