/*
 * Turns a service-side SCIM credentials audit record into a public audit event holding the wrapped
 * IdentityProvider and the username as given.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class ScimCredentialsEvent : AuditEvent
    {
        public string Username { get; set; }
        public IdentityProvider IdentityProvider { get; set; }

        internal ScimCredentialsEvent(LicenseManagerService.ScimCredentialsEvent credEvent) : base(credEvent.AuditEvent)
        {
            // A new Database is created per event for the provider wrapper.
            this.IdentityProvider = new IdentityProvider(new Database(), credEvent.IdentityProvider);
            this.Username = credEvent.Username;
        }
    }
}
