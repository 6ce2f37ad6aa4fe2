/*
 * Wraps a service-side SAML settings object for a provider. Most properties read and write that
 * object directly, so changes take effect on it at once. Organization, contacts, claim mappings
 * and proxied providers are instead held as wrapper objects, built once in the service-based
 * constructor. The internal Settings getter is the hand-back point: it copies the current
 * organization into the service object before returning it, so callers passing settings onward
 * should read it after all edits.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    public class SamlSettings
    {
        /// <summary>
        /// Live service object behind every pass-through property; it is protected, so derived
        /// types share it.
        /// </summary>
        protected LicenseManagerService.SamlSettings m_SamlSettings;
        private SamlOrganization m_Organization;
        private List<SamlContact> m_SamlContacts;
        private List<ClaimMapping> m_ClaimMappings;
        private List<ProxyFederatedProvider> m_ProxiedProviders;

        /// <summary>
        /// Every scalar property from here on forwards straight to the service object, with no
        /// checks or conversion.
        /// </summary>
        public int ProviderID
        {
            get => m_SamlSettings.ProviderID;
            set { m_SamlSettings.ProviderID = value; }
        }
        public bool EnableFederation
        {
            get => m_SamlSettings.EnableFederation;
            set { m_SamlSettings.EnableFederation = value; }
        }
        public string AuthnContext
        {
            get => m_SamlSettings.AuthnContext;
            set { m_SamlSettings.AuthnContext = value; }
        }
        /// <summary>
        /// Alias of SamlMessageSignatureMethod: both read and write the same service field, so
        /// setting one changes what the other returns.
        /// </summary>
        public string AuthnRequestSignatureMethod 
        { 
            get => m_SamlSettings.SamlMessageSignatureMethod;
            set => m_SamlSettings.SamlMessageSignatureMethod = value;
        }
        public string SamlMessageSignatureMethod
        {
            get => m_SamlSettings.SamlMessageSignatureMethod;
            set => m_SamlSettings.SamlMessageSignatureMethod = value;
        }
        /// <summary>
        /// Alias of SamlMessageDigestMethod over the same service field, in the same way as the
        /// signature method pair above.
        /// </summary>
        public string AuthnRequestDigestMethod 
        { 
            get => m_SamlSettings.SamlMessageDigestMethod;
            set => m_SamlSettings.SamlMessageDigestMethod = value;
        }
        public string SamlMessageDigestMethod
        {
            get => m_SamlSettings.SamlMessageDigestMethod;
            set => m_SamlSettings.SamlMessageDigestMethod = value;
        }
        public string DecryptionCertificateStore
        {
            get => m_SamlSettings.DecryptionCertificateStore;
            set { m_SamlSettings.DecryptionCertificateStore = value; }
        }
        public string DecryptionCertificateThumbprint
        {
            get => m_SamlSettings.DecryptionCertificateThumbprint;
            set { m_SamlSettings.DecryptionCertificateThumbprint = value; }
        }
        public bool DecryptionCertificateUseMachineStore
        {
            get => m_SamlSettings.DecryptionCertificateUseMachineStore;
            set { m_SamlSettings.DecryptionCertificateUseMachineStore = value; }
        }
        public bool EnableEncryptedAssertions
        {
            get => m_SamlSettings.EnableEncryptedAssertions;
            set { m_SamlSettings.EnableEncryptedAssertions = value; }
        }
        public string Endpoint
        {
            get => m_SamlSettings.Endpoint;
            set { m_SamlSettings.Endpoint = value; }
        }
        public string EndpointBindingType
        {
            get => m_SamlSettings.EndpointBindingType;
            set { m_SamlSettings.EndpointBindingType = value; }
        }
        public string SingleLogoutEndpoint
        {
            get => m_SamlSettings.SingleLogoutEndpoint;
            set { m_SamlSettings.SingleLogoutEndpoint = value; }
        }
        public string SingleLogoutEndpointBindingType
        {
            get => m_SamlSettings.SingleLogoutEndpointBindingType;
            set { m_SamlSettings.SingleLogoutEndpointBindingType = value; }
        }
        public string Issuer
        {
            get => m_SamlSettings.Issuer;
            set { m_SamlSettings.Issuer = value; }
        }
        public string NameIdFormat
        {
            get => m_SamlSettings.NameIdFormat;
            set { m_SamlSettings.NameIdFormat = value; }
        }
        public string UserLoginIdentifyingAttribute
        {
            get => m_SamlSettings.UserLoginIdentifyingAttribute;
            set { m_SamlSettings.UserLoginIdentifyingAttribute = value; }
        }
        public bool IgnoreCertChainValidation
        {
            get => m_SamlSettings.IgnoreCertChainValidation;
            set { m_SamlSettings.IgnoreCertChainValidation = value; }
        }
        public bool IgnoreAudienceRestriction
        {
            get => m_SamlSettings.IgnoreAudienceRestriction;
            set { m_SamlSettings.IgnoreAudienceRestriction = value; }
        }
        public bool ServiceProviderCertUseMachineStore
        {
            get => m_SamlSettings.ServiceProviderCertUseMachineStore;
            set { m_SamlSettings.ServiceProviderCertUseMachineStore = value; }
        }
        public string ServiceProviderCertificateStore
        {
            get => m_SamlSettings.ServiceProviderCertificateStore;
            set { m_SamlSettings.ServiceProviderCertificateStore = value; }
        }
        public string ServiceProviderCertificateThumbprint
        {
            get => m_SamlSettings.ServiceProviderCertificateThumbprint;
            set { m_SamlSettings.ServiceProviderCertificateThumbprint = value; }
        }
        public bool SignAuthnrequest
        {
            get => m_SamlSettings.SignAuthnrequest;
            set { m_SamlSettings.SignAuthnrequest = value; }
        }
        /// <summary>
        /// Held in the wrapper rather than on the service object; it is copied across only when
        /// Settings is read.
        /// </summary>
        public SamlOrganization Organization
        {
            get => m_Organization;
            set { m_Organization = value; }
        }
        /// <summary>
        /// These three lists are references to wrapper lists. Replacing or editing them changes no
        /// field of the service object held here, and Settings does not copy them back.
        /// </summary>
        public List<SamlContact> SamlContacts
        {
            get => m_SamlContacts;
            set { m_SamlContacts = value; }
        }
        public List<ClaimMapping> ClaimMappings
        {
            get => m_ClaimMappings;
            set { m_ClaimMappings = value; }
        }
        public List<ProxyFederatedProvider> ProxiedProviders
        {
            get => m_ProxiedProviders;
            set { m_ProxiedProviders = value; }
        }
        public bool EnableSingleLogout
        {
            get => m_SamlSettings.EnableSingleLogout;
            set { m_SamlSettings.EnableSingleLogout = value; }
        }
        public bool SignSingleLogoutRequests
        {
            get => m_SamlSettings.SignSingleLogoutRequests;
            set { m_SamlSettings.SignSingleLogoutRequests = value; }
        }
        public bool SignSingleLogoutResponses
        {
            get => m_SamlSettings.SignSingleLogoutResponses;
            set { m_SamlSettings.SignSingleLogoutResponses = value; }
        }

        /// <summary>
        /// Builds wrappers from a service object and keeps that object as the backing store. Each
        /// nested part is wrapped only when non-null, so a missing organization or list stays null
        /// here rather than becoming empty. The settings argument itself must not be null, since
        /// its members are read directly.
        /// </summary>
        internal SamlSettings(LicenseManagerService.SamlSettings settings)
        {
            m_SamlSettings = settings;
            if (settings.Organization != null)
            {
                m_Organization = new SamlOrganization(settings.Organization);
            }
            if (settings.Contacts != null)
            {
                // Each service contact becomes one SamlContact, in the same order; an empty array
                // gives an empty list.
                m_SamlContacts = settings.Contacts.Select(c => new SamlContact(c)).ToList();
            }
            if (settings.ClaimMappings != null)
            {
                m_ClaimMappings = settings.ClaimMappings.Select(cm => new ClaimMapping(cm)).ToList();
            }
            if (settings.ProxiedProviders != null)
            {
                m_ProxiedProviders = settings.ProxiedProviders.Select(p => new ProxyFederatedProvider(p)).ToList();
            }
        }

        /// <summary>
        /// Starts with an empty service object; Organization and all three lists stay null until
        /// assigned.
        /// </summary>
        public SamlSettings()
        {
            m_SamlSettings = new LicenseManagerService.SamlSettings();
        }

        /// <summary>
        /// Returns the backing service object after syncing Organization from the wrapper; property
        /// edits made through this class are already in it.
        /// </summary>
        internal LicenseManagerService.SamlSettings Settings
        {
            get
            {
                // Writing null when the wrapper has no organization clears any organization left
                // on the service object from construction. Without this, setting Organization to
                // null here would not reach the service call.
                if (m_Organization == null)
                {
                    m_SamlSettings.Organization = null;
                }
                else
                {
                    // Hands over the service-side organization exposed by the SamlOrganization
                    // wrapper.
                    m_SamlSettings.Organization = m_Organization.Organization;
                }

                return m_SamlSettings;
            }
        }
    }
}
