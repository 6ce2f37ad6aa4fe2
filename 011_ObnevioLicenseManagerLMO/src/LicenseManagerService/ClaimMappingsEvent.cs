using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ClaimMappingsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public ClaimMapping[] ClaimMappings { get; set; }
        public IdentityProvider IdentityProvider { get; set; }
    }
}
