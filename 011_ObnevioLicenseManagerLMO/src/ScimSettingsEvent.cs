/*
 * Turns a service-side SCIM settings audit record into a public audit event holding a wrapped
 * IdentityProvider and a ScimSettings copy.
 */
namespace Obnevio.LicenseManager.LMO
{
    public class ScimSettingsEvent : AuditEvent
    {
        public IdentityProvider IdentityProvider { get; set; }
        public ScimSettings ScimSettings { get; set; }

        internal ScimSettingsEvent(LicenseManagerService.ScimSettingsEvent settingsEvent) : base(settingsEvent.AuditEvent)
        {
            this.IdentityProvider = new IdentityProvider(new Database(), settingsEvent.IdentityProvider);
            // Only these four values are copied, one by one, into a new ScimSettings; a null
            // settingsEvent.ScimSettings throws on the first member access.
            this.ScimSettings = new ScimSettings()
            {
                LicenseTypeUuid = settingsEvent.ScimSettings.LicenseTypeUuid,
                OrganizationID = settingsEvent.ScimSettings.OrganizationID,
                ScimEnabled = settingsEvent.ScimSettings.ScimEnabled,
                ProviderID = settingsEvent.ScimSettings.ProviderID
            };
        }
    }
}
