using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerConfigurationsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public int ContainerID { get; set; }
        public string ContainerName { get; set; }
        public Dictionary<int, MailNotificationConfiguration> MailNotificationConfig { get; set; }
    }
}
