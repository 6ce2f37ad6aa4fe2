using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ScimSettingsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public IdentityProvider IdentityProvider { get; set; }
        public ScimSettings ScimSettings { get; set; }
    }
}
