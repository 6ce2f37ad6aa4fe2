using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class HostEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Host Host { get; set; }
    }
}
