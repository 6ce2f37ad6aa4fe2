using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AuditReporter
    {
        public ApplicationACEsEvent[] ApplicationACEsEvents { get; set; }
        public ApplicationEvent[] ApplicationEvents { get; set; }
        public AttributeDefinitionACEsEvent[] AttributeDefinitionACEsEvents { get; set; }
        public AttributeDefinitionEvent[] AttributeDefinitionEvents { get; set; }
        public ClaimDefinitionACEsEvent[] ClaimDefinitionACEsEvents { get; set; }
        public ClaimDefinitionEvent[] ClaimDefinitionEvents { get; set; }
        public ClaimMappingsEvent[] ClaimMappingsEvents { get; set; }
        public ContainerACEsEvent[] ContainerACEsEvents { get; set; }
        public ContainerConfigurationsEvent[] ContainerConfigurationsEvents { get; set; }
        public ContainerEvent[] ContainerEvents { get; set; }
        public ContainerLimitsEvent[] ContainerLimitsEvents { get; set; }
        public DatabaseACEsEvent[] DatabaseACEsEvents { get; set; }
        public DatabaseSettingEvent[] DatabaseSettingEvents { get; set; }
        public DeviceEvent[] DeviceEvents { get; set; }
        public EventTypeSettingEvent[] EventTypeSettingEvents { get; set; }
        public GroupEvent[] GroupEvents { get; set; }
        public GroupMembersEvent[] GroupMembersEvents { get; set; }
        public HostACEsEvent[] HostACEsEvents { get; set; }
        public HostEvent[] HostEvents { get; set; }
        public IdentityProviderACEsEvent[] IdentityProviderACEsEvents { get; set; }
        public IdentityProviderEvent[] IdentityProviderEvents { get; set; }
        public TokenSigningCertificateEvent[] IssuerCertificateEvents { get; set; }
        public MailServerACEsEvent[] MailServerACEsEvents { get; set; }
        public MailServerEvent[] MailServerEvents { get; set; }
        public MailNotificationTemplateACEsEvent[] MailTemplateACEsEvents { get; set; }
        public MailNotificationTemplateEvent[] MailTemplateEvents { get; set; }
        public MasterLicenseAutoRenewEvent[] MasterLicenseAutoRenewEvents { get; set; }
        public MasterLicenseEvent[] MasterLicenseEvents { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public ProxyFederatedProviderEvent[] ProxyFederatedProviderEvents { get; set; }
        public SamlSettingsEvent[] SamlSettingsEvents { get; set; }
        public ScimCredentialsEvent[] ScimCredentialsEvents { get; set; }
        public ScimSettingsEvent[] ScimSettingsEvents { get; set; }
        public SelfServiceLicensesEvent[] SelfServiceLicensesEvents { get; set; }
        public ADGSRuleEvent[] SynchronizationRuleEvents { get; set; }
        public TokenEvent[] TokenEvents { get; set; }
        public int TotalSize { get; set; }
        public TrusteeACEsEvent[] TrusteeACEsEvents { get; set; }
        public TrusteeAttributesEvent[] TrusteeAttributesEvents { get; set; }
        public TrusteeClaimsEvent[] TrusteeClaimsEvents { get; set; }
        public UserEvent[] UserEvents { get; set; }
    }
}
