/*
 * Turns a service-side proxy-federation audit record into a public audit event with three wrapped
 * parts: the SAML provider, the proxied provider and the link between them.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class ProxyFederatedProviderEvent : AuditEvent
    {
        public IdentityProvider SamlProvider { get; set; }
        public IdentityProvider ProxiedProvider { get; set; }
        public ProxyFederatedProvider ProxyFederatedProvider { get; set; }

        internal ProxyFederatedProviderEvent(LicenseManagerService.ProxyFederatedProviderEvent pfpEvent) : base(pfpEvent.AuditEvent)
        {
            // Both IdentityProvider objects get null as the first argument, where the SCIM events
            // pass a new Database.
            SamlProvider = new IdentityProvider(null, pfpEvent.SamlProvider);
            ProxiedProvider = new IdentityProvider(null, pfpEvent.ProxiedProvider);
            this.ProxyFederatedProvider = new ProxyFederatedProvider(pfpEvent.ProxyFederatedProvider);
        }
    }
}
