using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlSettings
    {
        public string AuthnContext { get; set; }
        public ClaimMapping[] ClaimMappings { get; set; }
        public SamlContact[] Contacts { get; set; }
        public string DecryptionCertificateStore { get; set; }
        public string DecryptionCertificateThumbprint { get; set; }
        public bool DecryptionCertificateUseMachineStore { get; set; }
        public bool EnableEncryptedAssertions { get; set; }
        public bool EnableFederation { get; set; }
        public bool EnableSingleLogout { get; set; }
        public string Endpoint { get; set; }
        public string EndpointBindingType { get; set; }
        public bool IgnoreAudienceRestriction { get; set; }
        public bool IgnoreCertChainValidation { get; set; }
        public string Issuer { get; set; }
        public string NameIdFormat { get; set; }
        public SamlOrganization Organization { get; set; }
        public int ProviderID { get; set; }
        public ProxyFederatedProvider[] ProxiedProviders { get; set; }
        public string SamlMessageDigestMethod { get; set; }
        public string SamlMessageSignatureMethod { get; set; }
        public bool ServiceProviderCertUseMachineStore { get; set; }
        public string ServiceProviderCertificateStore { get; set; }
        public string ServiceProviderCertificateThumbprint { get; set; }
        public bool SignAuthnrequest { get; set; }
        public bool SignSingleLogoutRequests { get; set; }
        public bool SignSingleLogoutResponses { get; set; }
        public string SingleLogoutEndpoint { get; set; }
        public string SingleLogoutEndpointBindingType { get; set; }
        public string UserLoginIdentifyingAttribute { get; set; }
    }
}
