using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlSettingsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public IdentityProvider IdentityProvider { get; set; }
        public SamlSettings SamlSettings { get; set; }
    }
}
