using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ScimCredentialsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public IdentityProvider IdentityProvider { get; set; }
        public string Username { get; set; }
    }
}
