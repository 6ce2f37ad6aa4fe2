using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ContainerEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Container Container { get; set; }
        public string ContainerPath { get; set; }
    }
}
