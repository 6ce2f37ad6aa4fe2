using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ProxyFederatedProviderEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public IdentityProvider ProxiedProvider { get; set; }
        public ProxyFederatedProvider ProxyFederatedProvider { get; set; }
        public IdentityProvider SamlProvider { get; set; }
    }
}
