using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Object holding the collection of auditted events.
    /// </summary>
    public class AuditReporter
    {
        /// <summary>
        /// The page size which is used to return the audit events.
        /// </summary>
        public int PageSize { get; private set; }

        /// <summary>
        /// The total number of auto audit events that can be returned from a search.
        /// </summary>
        public int TotalSize { get; private set; }

        /// <summary>
        /// The requested page number to return. If out of range, it defaults to the closest page bound.
        /// </summary>
        public int PageNumber { get; private set; }

        /// <summary>
        /// The collection of master license events returned from the search.
        /// </summary>
        public List<MasterLicenseEvent> MasterLicenseEvents { get; private set; }

        /// <summary>
        /// The collection of master license auto renew events returned from the search.
        /// </summary>
        public List<MasterLicenseAutoRenewEvent> MasterLicenseAutoRenewEvents { get; private set; }

        /// <summary>
        /// The collection of database setting events returned from the search.
        /// </summary>
        public List<DatabaseSettingEvent> DatabaseSettingEvents { get; private set; }

        /// <summary>
        /// The collection of mail notification tempalte events returned from the search.
        /// </summary>
        public List<MailNotificationTemplateEvent> MailTemplateEvents { get; private set; }

        /// <summary>
        /// The collection of mail server events returned from the search.
        /// </summary>
        public List<MailServerEvent> MailServerEvents { get; private set; }

        /// <summary>
        /// The collection of user events returned from the search.
        /// </summary>
        public List<UserEvent> UserEvents { get; private set; }

        /// <summary>
        /// The collection of device events returned from the search.
        /// </summary>
        public List<DeviceEvent> DeviceEvents { get; private set; }

        /// <summary>
        /// The collection of group events returned from the search.
        /// </summary>
        public List<GroupEvent> GroupEvents { get; private set; }

        /// <summary>
        /// The collection of application events returned from the search.
        /// </summary>
        public List<ApplicationEvent> ApplicationEvents { get; private set; }

        /// <summary>
        /// The collection of host events returned from the search.
        /// </summary>
        public List<HostEvent> HostEvents { get; private set; }

        /// <summary>
        /// The collection of Identity Provider events returned from the search.
        /// </summary>
        public List<IdentityProviderEvent> IdentityProviderEvents { get; private set; }

        /// <summary>
        /// The collection of SAML Setting events returned from the search.
        /// </summary>
        public List<SamlSettingsEvent> SamlSettingsEvents { get; private set; }

        /// <summary>
        /// The collection of Claim Mapping events returned from the search.
        /// </summary>
        public List<ClaimMappingsEvent> ClaimMappingsEvents { get; private set; }

        /// <summary>
        /// The collection of Issuer Certificate events returned from the search.
        /// </summary>
        public List<TokenSigningCertificateEvent> IssuerCertificateEvents { get; private set; }

        /// <summary>
        /// The collection of Synchronization Scope events returned from the search.
        /// </summary>
        public List<ADGSRuleEvent> SynchronizationRuleEvents { get; private set; }

        /// <summary>
        /// The collection of synchronization container events returned from the search
        /// </summary>
        public List<ContainerEvent> ContainerEvents { get; private set; }

        /// <summary>
        /// The collection of container limit events returned from the search
        /// </summary>
        public List<ContainerLimitsEvent> ContainerLimitsEvents { get; private set; }

        /// <summary>
        /// The collection of container configurations events returned from the search.
        /// </summary>
        public List<ContainerConfigurationsEvent> ContainerConfigurationsEvents { get; private set; }

        /// <summary>
        /// The collection of group membership events returned from the search
        /// </summary>
        public List<GroupMembersEvent> GroupMembersEvents { get; private set; }

        /// <summary>
        /// Collection of attribute definition events
        /// </summary>
        public List<AttributeDefinitionEvent> AttributeDefinitionEvents { get; private set; }

        /// <summary>
        /// Collection of claim definition events
        /// </summary>
        public List<ClaimDefinitionEvent> ClaimDefinitionEvents { get; private set; }

        /// <summary>
        /// Collection of trustee-attribute-value events
        /// </summary>
        public List<TrusteeAttributesEvent> TrusteeAttributesEvents { get; private set; }

        /// <summary>
        /// Collection of trustee-claim-value events
        /// </summary>
        public List<TrusteeClaimsEvent> TrusteeClaimsEvents { get; private set; }

        /// <summary>
        /// Collection of trustee-ACL events
        /// </summary>
        public List<TrusteeACEsEvent> TrusteeACEsEvents { get; private set; }

        /// <summary>
        /// Collection of application ACL events
        /// </summary>
        public List<ApplicationACEsEvent> ApplicationACEsEvents { get; private set; }

        /// <summary>
        /// Collection of container ACL events
        /// </summary>
        public List<ContainerACEsEvent> ContainerACEsEvents { get; private set; }

        /// <summary>
        /// Collection of database ACL events
        /// </summary>
        public List<DatabaseACEsEvent> DatabaseACEsEvents { get; private set; }

        /// <summary>
        /// Collection of host ACL events
        /// </summary>
        public List<HostACEsEvent> HostACEsEvents { get; private set; }

        /// <summary>
        /// Collection of identity provider ACL events
        /// </summary>
        public List<IdentityProviderACEsEvent> IdentityProviderACEsEvents { get; private set; }

        /// <summary>
        /// Collection of mail server ACL events
        /// </summary>
        public List<MailServerACEsEvent> MailServerACEsEvents { get; private set; }

        /// <summary>
        /// Collection of mail notification template ACL events
        /// </summary>
        public List<MailNotificationTemplateACEsEvent> MailTemplateACEsEvents { get; private set; }

        /// <summary>
        /// Collection of attribute definition ACL events
        /// </summary>
        public List<AttributeDefinitionACEsEvent> AttributeDefinitionACEsEvents { get; private set; }

        /// <summary>
        /// Collection of claim definition ACL events
        /// </summary>
        public List<ClaimDefinitionACEsEvent> ClaimDefinitionACEsEvents { get; private set; }

        /// <summary>
        /// Collection of token events
        /// </summary>
        public List<TokenEvent> TokenEvents { get; private set; }

        /// <summary>
        /// Collection of event type setting events
        /// </summary>
        public List<EventTypeSettingEvent> EventTypeSettingEvents { get; private set; }

        /// <summary>
        /// Collection of Self-Service Licenses Events
        /// </summary>
        public List<SelfServiceLicensesEvent> SelfServiceLicensesEvents { get; private set; }

        /// <summary>
        /// Collection of SCIM Settings Events
        /// </summary>
        public List<ScimSettingsEvent> ScimSettingsEvents { get; private set; }

        /// <summary>
        /// Collection of SCIM Credentials Events
        /// </summary>
        public List<ScimCredentialsEvent> ScimCredentialsEvents { get; private set; }

        /// <summary>
        /// Collection of Proxy-Federated Provider Events
        /// </summary>
        public List<ProxyFederatedProviderEvent> ProxyFederatedProviderEvents { get; private set; }


        /// <summary>
        /// Internal AuditReporter constructor
        /// </summary>
        /// <param name="reporter">Data contract audit reporter</param>
        internal AuditReporter(Obnevio.LicenseManager.LMO.LicenseManagerService.AuditReporter reporter)
        {
            // The paging values are copied exactly as the service returned them. Nothing here
            // clamps PageNumber or checks that PageSize is positive.
            this.PageSize = reporter.PageSize;
            this.PageNumber = reporter.PageNumber;
            // TotalSize counts the results of the whole search, not this page. For example, with
            // PageSize 50 and TotalSize 120 there are three pages, and the last holds 20 events
            // across all the lists below.
            this.TotalSize = reporter.TotalSize;
            // Every collection on the data contract must be non-null. Select throws
            // ArgumentNullException on a null source, so one missing collection stops the whole
            // constructor and no AuditReporter is returned. An empty collection is fine and gives
            // an empty list.
            this.MasterLicenseEvents = reporter.MasterLicenseEvents.Select(mle => new MasterLicenseEvent(mle)).ToList();
            this.MasterLicenseAutoRenewEvents = reporter.MasterLicenseAutoRenewEvents.Select(mlare => new MasterLicenseAutoRenewEvent(mlare)).ToList();
            this.DatabaseSettingEvents = reporter.DatabaseSettingEvents.Select(dse => new DatabaseSettingEvent(dse)).ToList();
            this.MailTemplateEvents = reporter.MailTemplateEvents.Select(mte => new MailNotificationTemplateEvent(mte)).ToList();
            this.MailServerEvents = reporter.MailServerEvents.Select(mse => new MailServerEvent(mse)).ToList();
            this.UserEvents = reporter.UserEvents.Select(ue => new UserEvent(ue)).ToList();
            this.DeviceEvents = reporter.DeviceEvents.Select(de => new DeviceEvent(de)).ToList();
            this.GroupEvents = reporter.GroupEvents.Select(ge => new GroupEvent(ge)).ToList();
            this.ApplicationEvents = reporter.ApplicationEvents.Select(ae => new ApplicationEvent(ae)).ToList();
            this.HostEvents = reporter.HostEvents.Select(he => new HostEvent(he)).ToList();
            this.IdentityProviderEvents = reporter.IdentityProviderEvents.Select(ipe => new IdentityProviderEvent(ipe)).ToList();
            this.SamlSettingsEvents = reporter.SamlSettingsEvents.Select(sse => new SamlSettingsEvent(sse)).ToList();
            this.ClaimMappingsEvents = reporter.ClaimMappingsEvents.Select(cme => new ClaimMappingsEvent(cme)).ToList();
            // This list is built from IssuerCertificateEvents but holds
            // TokenSigningCertificateEvent objects. The property name and the element type differ,
            // so search for both names when tracing these events.
            this.IssuerCertificateEvents = reporter.IssuerCertificateEvents.Select(ice => new TokenSigningCertificateEvent(ice)).ToList();
            // SynchronizationRuleEvents holds ADGSRuleEvent objects. The property name and the
            // element type differ here as well.
            this.SynchronizationRuleEvents = reporter.SynchronizationRuleEvents.Select(sre => new ADGSRuleEvent(sre)).ToList();
            this.ContainerEvents = reporter.ContainerEvents.Select(ce => new ContainerEvent(ce)).ToList();
            this.ContainerLimitsEvents = reporter.ContainerLimitsEvents.Select(cle => new ContainerLimitsEvent(cle)).ToList();
            this.ContainerConfigurationsEvents = reporter.ContainerConfigurationsEvents.Select(cce => new ContainerConfigurationsEvent(cce)).ToList();
            this.GroupMembersEvents = reporter.GroupMembersEvents.Select(gme => new GroupMembersEvent(gme)).ToList();
            this.AttributeDefinitionEvents = reporter.AttributeDefinitionEvents.Select(ade => new AttributeDefinitionEvent(ade)).ToList();
            this.ClaimDefinitionEvents = reporter.ClaimDefinitionEvents.Select(cde => new ClaimDefinitionEvent(cde)).ToList();
            this.TrusteeAttributesEvents = reporter.TrusteeAttributesEvents.Select(tae => new TrusteeAttributesEvent(tae)).ToList();
            this.TrusteeClaimsEvents = reporter.TrusteeClaimsEvents.Select(tce => new TrusteeClaimsEvent(tce)).ToList();
            // The lambda name ace is reused by each ACL conversion below. Each lambda has its own
            // scope, so the shared name does not link the lists.
            this.TrusteeACEsEvents = reporter.TrusteeACEsEvents.Select(ace => new TrusteeACEsEvent(ace)).ToList();
            this.ApplicationACEsEvents = reporter.ApplicationACEsEvents.Select(ace => new ApplicationACEsEvent(ace)).ToList();
            this.ContainerACEsEvents = reporter.ContainerACEsEvents.Select(ace => new ContainerACEsEvent(ace)).ToList();
            this.DatabaseACEsEvents = reporter.DatabaseACEsEvents.Select(ace => new DatabaseACEsEvent(ace)).ToList();
            this.HostACEsEvents = reporter.HostACEsEvents.Select(ace => new HostACEsEvent(ace)).ToList();
            this.IdentityProviderACEsEvents = reporter.IdentityProviderACEsEvents.Select(ace => new IdentityProviderACEsEvent(ace)).ToList();
            this.MailServerACEsEvents = reporter.MailServerACEsEvents.Select(ace => new MailServerACEsEvent(ace)).ToList();
            // MailTemplateACEsEvents holds MailNotificationTemplateACEsEvent objects, in the same
            // way MailTemplateEvents holds MailNotificationTemplateEvent objects. The short
            // property name is kept on both.
            this.MailTemplateACEsEvents = reporter.MailTemplateACEsEvents.Select(ace => new MailNotificationTemplateACEsEvent(ace)).ToList();
            this.AttributeDefinitionACEsEvents = reporter.AttributeDefinitionACEsEvents.Select(ace => new AttributeDefinitionACEsEvent(ace)).ToList();
            this.ClaimDefinitionACEsEvents = reporter.ClaimDefinitionACEsEvents.Select(ace => new ClaimDefinitionACEsEvent(ace)).ToList();
            this.TokenEvents = reporter.TokenEvents.Select(te => new TokenEvent(te)).ToList();
            this.EventTypeSettingEvents = reporter.EventTypeSettingEvents.Select(e => new EventTypeSettingEvent(e)).ToList();
            this.SelfServiceLicensesEvents = reporter.SelfServiceLicensesEvents.Select(le => new SelfServiceLicensesEvent(le)).ToList();
            this.ScimSettingsEvents = reporter.ScimSettingsEvents.Select(se => new ScimSettingsEvent(se)).ToList();
            // The lambda name ce is also used for ContainerEvents above. Each lambda has its own
            // scope, so this does not mix the two lists.
            this.ScimCredentialsEvents = reporter.ScimCredentialsEvents.Select(ce => new ScimCredentialsEvent(ce)).ToList();
            // When a new event collection is added to the data contract, it also needs a matching
            // property and a line here. Otherwise those events are dropped from the client object
            // without any error.
            this.ProxyFederatedProviderEvents = reporter.ProxyFederatedProviderEvents.Select(pe => new ProxyFederatedProviderEvent(pe)).ToList();
        }
    }
}
