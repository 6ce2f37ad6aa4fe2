using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ClaimDefinitionEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public ClaimDefinition ClaimDefinition { get; set; }
    }
}
