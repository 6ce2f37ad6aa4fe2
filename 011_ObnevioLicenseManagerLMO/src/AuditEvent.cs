/*
 * Presents audit records from the license service as read-only LMO objects. AuditEvent keeps the
 * service event and maps its common fields, casting the numeric object, class and event-type codes
 * to the AuditObject and EventType enums. Each subclass passes its source's nested AuditEvent to
 * the base constructor and copies or wraps its own payload. Payload wrappers that take a Database
 * are given a freshly constructed Database instance, not one from the caller. The remaining
 * payloads, such as license GUIDs, renewal status, settings dictionaries and container limits, are
 * copied or wrapped without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Represents LMO audit event from IAuditService.GetAuditEvent.
    /// </summary>
    public class AuditEvent
    {
        /// <summary>
        /// Every base property reads from this service event each time it is accessed.
        /// </summary>
        private LicenseManagerService.AuditEvent m_AuditEvent;

        // Time the event occurred
        public Guid EventUuid { get { return m_AuditEvent.EventUuid; } }
        public DateTime EventTime { get { return m_AuditEvent.EventTime; } }

        //The operator to take an action in LM
        public string OperatorSID { get { return m_AuditEvent.SID; } }
        public string OperatorName { get { return m_AuditEvent.Name; } }
        public bool IsProcessPrincipal { get { return m_AuditEvent.IsProcessPrincipal; } }

        // The type of audit
        public AuditObject AuditObjectType { get { return (AuditObject)m_AuditEvent.AuditObject; } }
        /// <summary>
        /// AuditClass is cast to the same AuditObject enum as AuditObject. A plain enum cast keeps
        /// numbers that have no named member rather than failing.
        /// </summary>
        public AuditObject AuditObjectClass { get { return (AuditObject)m_AuditEvent.AuditClass; } }
        /// <summary>
        /// A new list is built on every access by casting each service code to EventType, so
        /// changing the returned list does not affect the event.
        /// </summary>
        public List<EventType> EventTypes { get { return m_AuditEvent.EventTypes.Select(lmEventType => (EventType)lmEventType).ToList(); } }
        public bool IsFailureEvent { get { return m_AuditEvent.IsFailureEvent; } }

        /// <summary>
        /// Only subclasses construct events; each passes the AuditEvent nested in its own
        /// service-side event.
        /// </summary>
        protected AuditEvent(LicenseManagerService.AuditEvent auditEvent)
        {
            this.m_AuditEvent = auditEvent;
        }
    }

    /// <summary>
    /// MailNotificationTemplate audit events.
    /// </summary>
    public class MailNotificationTemplateEvent : AuditEvent
    {
        MailNotificationTemplate m_MailTemplate;

        public MailNotificationTemplate MailTemplate
        {
            get { return m_MailTemplate; }
        }

        internal MailNotificationTemplateEvent(LicenseManagerService.MailNotificationTemplateEvent templateEvent)
            : base(templateEvent.AuditEvent)
        {
            // The template is wrapped with a new Database instance; the payload wrappers in the
            // classes below are built the same way.
            m_MailTemplate = new MailNotificationTemplate(new Database(), templateEvent.MailNotificationTemplate);
        }
    }

    /// <summary>
    /// MailServer audit events.
    /// </summary>
    public class MailServerEvent : AuditEvent
    {
        MailServer m_MailServer;

        public MailServer MailServer
        {
            get { return m_MailServer; }
        }

        internal MailServerEvent(LicenseManagerService.MailServerEvent serverEvent)
            : base(serverEvent.AuditEvent)
        {
            m_MailServer = new MailServer(new Database(), serverEvent.MailServer);
        }
    }

    /// <summary>
    /// Represents a LMO user audit event
    /// </summary>
    public class UserEvent : AuditEvent
    {
        private User m_User;
        private string m_ProviderName;

        public User User
        {
            get { return m_User; }
        }

        public string ProviderName
        {
            get { return m_ProviderName; }
        }

        internal UserEvent(LicenseManagerService.UserEvent userEvent)
            : base(userEvent.AuditEvent)
        {
            // The user is built through User.Create rather than a constructor. The provider name
            // is copied as is.
            this.m_User = LMO.User.Create(new Database(), userEvent.User);
            this.m_ProviderName = userEvent.ProviderName;
        }
    }

    /// <summary>
    /// Represents an LMO Device audit event.
    /// </summary>
    public class DeviceEvent : AuditEvent
    {
        private Device m_Device;

        public Device Device
        {
            get { return m_Device; }
        }

        internal DeviceEvent(LicenseManagerService.DeviceEvent deviceEvent)
            : base(deviceEvent.AuditEvent)
        {
            this.m_Device = new Device(new Database(), deviceEvent.Device);
        }
    }

    /// <summary>
    /// Represents an LMO group audit event.
    /// </summary>
    public class GroupEvent : AuditEvent
    {
        Group m_Group;

        public Group Group
        {
            get { return m_Group; }
        }

        internal GroupEvent(LicenseManagerService.GroupEvent groupEvent)
            : base(groupEvent.AuditEvent)
        {
            this.m_Group = new Group(new Database(), groupEvent.Group);
        }
    }

    /// <summary>
    /// Exposes the GUIDs that the service event reports as the old and new license.
    /// </summary>
    public class MasterLicenseEvent : AuditEvent
    {
        Guid m_OldLicenseUuid;
        Guid m_NewLicenseUuid;

        public Guid OldLicenseUuid
        {
            get { return m_OldLicenseUuid; }
        }

        public Guid NewLicenseUuid
        {
            get { return m_NewLicenseUuid; }
        }

        internal MasterLicenseEvent(LicenseManagerService.MasterLicenseEvent licenseEvent)
            : base(licenseEvent.AuditEvent)
        {
            m_OldLicenseUuid = licenseEvent.OldGuid;
            m_NewLicenseUuid = licenseEvent.NewGuid;
        }
    }

    /// <summary>
    /// Exposes the renewal status code cast to LicenseRenewalStatus; values with no named member
    /// pass through unchanged.
    /// </summary>
    public class MasterLicenseAutoRenewEvent : AuditEvent
    {
        LicenseRenewalStatus m_Status;

        public LicenseRenewalStatus Status
        {
            get { return m_Status; }
        }

        internal MasterLicenseAutoRenewEvent(LicenseManagerService.MasterLicenseAutoRenewEvent licenseRenewEvent)
            : base(licenseRenewEvent.AuditEvent)
        {
            m_Status = (LicenseRenewalStatus)licenseRenewEvent.Status;
        }
    }

    /// <summary>
    /// Represents an LMO audit event that occurred as a result of using an application instance.
    /// </summary>
    public class ApplicationEvent : AuditEvent
    {
        Application m_Application;
        string m_HostName;

        public Application Application
        {
            get { return m_Application; }
        }

        public string HostName
        {
            get { return m_HostName; }
        }

        internal ApplicationEvent(LicenseManagerService.ApplicationEvent applicationEvent)
            : base(applicationEvent.AuditEvent)
        {
            // The internal Application constructor wraps the audited record with m_Dirty clear.
            // Its Database is a new instance, and Application's server calls build their URIs from
            // it.
            m_Application = new Application(new Database(), applicationEvent.Application);
            m_HostName = applicationEvent.HostName;
        }
    }

    /// <summary>
    /// Represents an LMO host audit event
    /// </summary>
    public class HostEvent : AuditEvent
    {
        private Host m_Host;

        public Host Host
        {
            get { return m_Host; }
        }

        internal HostEvent(LicenseManagerService.HostEvent hostEvent)
            : base(hostEvent.AuditEvent)
        {
            m_Host = new Host(new Database(), hostEvent.Host);
        }
    }

    /// <summary>
    /// Wraps the identity provider carried by the service event.
    /// </summary>
    public class IdentityProviderEvent : AuditEvent
    {
        IdentityProvider m_IdentityProvider;

        public IdentityProvider IdentityProvider
        {
            get { return m_IdentityProvider; }
        }

        internal IdentityProviderEvent(LicenseManagerService.IdentityProviderEvent providerEvent)
            : base(providerEvent.AuditEvent)
        {
            m_IdentityProvider = new IdentityProvider(new Database(), providerEvent.IdentityProvider);
        }
    }

    /// <summary>
    /// Pairs the identity provider with the SAML settings from the same event.
    /// </summary>
    public class SamlSettingsEvent : AuditEvent
    {
        IdentityProvider m_IdentityProvider;

        public IdentityProvider IdentityProvider
        {
            get { return m_IdentityProvider; }
        }

        SamlSettings m_SamlSettings;

        public SamlSettings SamlSettings
        {
            get { return m_SamlSettings; }
        }

        internal SamlSettingsEvent(LicenseManagerService.SamlSettingsEvent settingsEvent)
            : base(settingsEvent.AuditEvent)
        {
            m_IdentityProvider = new IdentityProvider(new Database(), settingsEvent.IdentityProvider);
            // SamlSettings is built from the service object alone, without a Database.
            m_SamlSettings = new SamlSettings(settingsEvent.SamlSettings);
        }
    }

    /// <summary>
    /// Pairs the identity provider with the claim mappings carried by the event.
    /// </summary>
    public class ClaimMappingsEvent : AuditEvent
    {
        IdentityProvider m_IdentityProvider;

        public IdentityProvider IdentityProvider
        {
            get { return m_IdentityProvider; }
        }

        List<ClaimMapping> m_ClaimMappings;

        public List<ClaimMapping> ClaimMappings
        {
            get { return m_ClaimMappings; }
        }

        internal ClaimMappingsEvent(LicenseManagerService.ClaimMappingsEvent mappingsEvent)
            : base(mappingsEvent.AuditEvent)
        {
            m_IdentityProvider = new IdentityProvider(new Database(), mappingsEvent.IdentityProvider);
            // The mappings are projected into a list once here, so the property returns the same
            // list on every access, unlike EventTypes.
            m_ClaimMappings = mappingsEvent.ClaimMappings.Select(cm => new ClaimMapping(cm)).ToList();
        }
    }

    /// <summary>
    /// Exposes the service event's Certificate field as IssuerCertificate.
    /// </summary>
    public class TokenSigningCertificateEvent : AuditEvent
    {
        TokenSigningCertificate m_IssuerCertificate;

        public TokenSigningCertificate IssuerCertificate
        {
            get { return m_IssuerCertificate; }
        }

        internal TokenSigningCertificateEvent(LicenseManagerService.TokenSigningCertificateEvent certificateEvent)
            : base(certificateEvent.AuditEvent)
        {
            m_IssuerCertificate = new TokenSigningCertificate(new Database(), certificateEvent.Certificate);
        }
    }

    /// <summary>
    /// Pairs the wrapped ADGSRule with the provider name carried by the event.
    /// </summary>
    public class ADGSRuleEvent : AuditEvent
    {
        ADGSRule m_ADGSRule;

        public ADGSRule ADGSRule
        {
            get { return m_ADGSRule; }
        }

        string m_ProviderName;

        public string ProviderName
        {
            get { return m_ProviderName; }
        }

        internal ADGSRuleEvent(LicenseManagerService.ADGSRuleEvent ruleEvent)
            : base(ruleEvent.AuditEvent)
        {
            m_ADGSRule = new ADGSRule(new Database(), ruleEvent.Rule);
            m_ProviderName = ruleEvent.ProviderName;
        }
    }

    /// <summary>
    /// Represents an LMO Database Setting audit event.
    /// </summary>
    public class DatabaseSettingEvent : AuditEvent
    {
        private Dictionary<string, string> m_OldSettings;
        private Dictionary<string, string> m_NewSettings;

        public Dictionary<string, string> OldSettings
        {
            get { return m_OldSettings; }
        }

        public Dictionary<string, string> NewSettings
        {
            get { return m_NewSettings; }
        }

        internal DatabaseSettingEvent(LicenseManagerService.DatabaseSettingEvent databaseEvent)
            : base(databaseEvent.AuditEvent)
        {
            // Both dictionaries are stored by reference, so the properties return the same
            // instances the service event holds.
            this.m_OldSettings = databaseEvent.OldValue;
            this.m_NewSettings = databaseEvent.NewValue;
        }
    }

    /// <summary>
    /// Represents an LMO Container audit event.
    /// </summary>
    public class ContainerEvent : AuditEvent
    {
        private Container m_Container;
        private string m_ContainerPath;

        public Container Container
        {
            get { return m_Container; }
        }

        public string ContainerPath
        {
            get { return m_ContainerPath; }
        }

        internal ContainerEvent(LicenseManagerService.ContainerEvent containerEvent)
            : base(containerEvent.AuditEvent)
        {
            // The container is wrapped with a new Database, and its path string is copied as is.
            this.m_Container = new Container(new Database(), containerEvent.Container);
            this.m_ContainerPath = containerEvent.ContainerPath;
        }
    }

    /// <summary>
    /// Represents an LMO ContainerLimits audit event.
    /// </summary>
    public class ContainerLimitsEvent : AuditEvent
    {
        private ContainerLimits m_ContainerLimits;
        private string m_ContainerName;

        public ContainerLimits ContainerLimits
        {
            get { return m_ContainerLimits; }
        }

        public string ContainerName
        {
            get { return m_ContainerName; }
        }

        internal ContainerLimitsEvent(LicenseManagerService.ContainerLimitsEvent limitsEvent)
            : base(limitsEvent.AuditEvent)
        {
            // ContainerLimits is built from the service object alone, without a Database. The
            // container name is copied as is.
            this.m_ContainerLimits = new ContainerLimits(limitsEvent.ContainerLimits);
            this.m_ContainerName = limitsEvent.ContainerName;
        }
    }
}
