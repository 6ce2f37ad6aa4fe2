using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerLimitsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public ContainerLimits ContainerLimits { get; set; }
        public string ContainerName { get; set; }
    }
}
