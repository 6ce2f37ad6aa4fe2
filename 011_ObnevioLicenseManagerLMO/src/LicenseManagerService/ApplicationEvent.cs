using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ApplicationEvent
    {
        public Application Application { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public string HostName { get; set; }
    }
}
