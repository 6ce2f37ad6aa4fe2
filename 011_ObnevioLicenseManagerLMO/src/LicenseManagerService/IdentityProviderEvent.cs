using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class IdentityProviderEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public IdentityProvider IdentityProvider { get; set; }
    }
}
