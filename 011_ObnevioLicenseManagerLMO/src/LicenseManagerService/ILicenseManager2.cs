namespace Obnevio.LicenseManager.LMO.LicenseManagerService {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://Obnevio.LicenseManager", ConfigurationName="LicenseManagerService.ILicenseManager2")]
    public interface ILicenseManager2 {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterSTSResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterSTSLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int RegisterSTS(SessionToken token, LicenseDatabase database, STSSettings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterSTSResponse")]
        System.Threading.Tasks.Task<int> RegisterSTSAsync(SessionToken token, LicenseDatabase database, STSSettings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UpdateSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UpdateSTSResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/UpdateSTSLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int UpdateSTS(SessionToken token, LicenseDatabase database, STSSettings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UpdateSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UpdateSTSResponse")]
        System.Threading.Tasks.Task<int> UpdateSTSAsync(SessionToken token, LicenseDatabase database, STSSettings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterSTSResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterSTSLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int UnregisterSTS(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterSTSResponse")]
        System.Threading.Tasks.Task<int> UnregisterSTSAsync(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllSTSs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAllSTSsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllSTSsLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        STSSettings[] GetAllSTSs(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllSTSs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAllSTSsResponse")]
        System.Threading.Tasks.Task<STSSettings[]> GetAllSTSsAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSTSResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSTSLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        STSSettings GetSTS(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSTS", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSTSResponse")]
        System.Threading.Tasks.Task<STSSettings> GetSTSAsync(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterTokenSigningCertificateRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterTokenSigningCertificateLM" +
            "FaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int RegisterTokenSigningCertificate(SessionToken token, LicenseDatabase database, TokenSigningCertificate certificate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterTokenSigningCertificateRe" +
            "sponse")]
        System.Threading.Tasks.Task<int> RegisterTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, TokenSigningCertificate certificate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterTokenSigningCertificateRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterTokenSigningCertificateLM" +
            "FaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int UnregisterTokenSigningCertificate(SessionToken token, LicenseDatabase database, int providerID, string thumbprint);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UnregisterTokenSigningCertificateRe" +
            "sponse")]
        System.Threading.Tasks.Task<int> UnregisterTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, int providerID, string thumbprint);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UpdateTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UpdateTokenSigningCertificateRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/UpdateTokenSigningCertificateLMFa" +
            "ultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int UpdateTokenSigningCertificate(SessionToken token, LicenseDatabase database, TokenSigningCertificateUpdateHelper certificate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UpdateTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UpdateTokenSigningCertificateRespo" +
            "nse")]
        System.Threading.Tasks.Task<int> UpdateTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, TokenSigningCertificateUpdateHelper certificate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetTokenSigningCertificateResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetTokenSigningCertificateLMFaultF" +
            "ault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        TokenSigningCertificate GetTokenSigningCertificate(SessionToken token, LicenseDatabase database, int providerID, string thumbprint);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetTokenSigningCertificate", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetTokenSigningCertificateResp" +
            "onse")]
        System.Threading.Tasks.Task<TokenSigningCertificate> GetTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, int providerID, string thumbprint);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetFederationMetadata", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetFederationMetadataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetFederationMetadataLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        FederationMetadata GetFederationMetadata(SessionToken token, LicenseDatabase database, string host);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetFederationMetadata", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetFederationMetadataResponse")]
        System.Threading.Tasks.Task<FederationMetadata> GetFederationMetadataAsync(SessionToken token, LicenseDatabase database, string host);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetFederatedLoginRedirectUrl", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetFederatedLoginRedirectUrlResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetFederatedLoginRedirectUrlLMFault" +
            "Fault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        string GetFederatedLoginRedirectUrl(LicenseDatabase database, string providerName, string targetUrl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetFederatedLoginRedirectUrl", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetFederatedLoginRedirectUrlResponse" +
            "")]
        System.Threading.Tasks.Task<string> GetFederatedLoginRedirectUrlAsync(LicenseDatabase database, string providerName, string targetUrl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByType", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByTypeRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByTypeLMFault" +
            "Fault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        IdentityProvider[] GetIdentityProvidersByType(SessionToken token, LicenseDatabase database, IdentityProviderType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByType", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByTypeRespon" +
            "se")]
        System.Threading.Tasks.Task<IdentityProvider[]> GetIdentityProvidersByTypeAsync(SessionToken token, LicenseDatabase database, IdentityProviderType type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByOptions", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByOptionsRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByOptionsLMF" +
            "aultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        IdentityProvider[] GetIdentityProvidersByOptions(SessionToken token, LicenseDatabase database, IdentityProviderListingHelper options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByOptions", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetIdentityProvidersByOptionsRes" +
            "ponse")]
        System.Threading.Tasks.Task<IdentityProvider[]> GetIdentityProvidersByOptionsAsync(SessionToken token, LicenseDatabase database, IdentityProviderListingHelper options);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllFederationLoginOptions", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAllFederationLoginOptionsRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllFederationLoginOptionsLMFa" +
            "ultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        FederationLoginOption[] GetAllFederationLoginOptions(LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllFederationLoginOptions", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAllFederationLoginOptionsRe" +
            "sponse")]
        System.Threading.Tasks.Task<FederationLoginOption[]> GetAllFederationLoginOptionsAsync(LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParameters", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersLMFaultF" +
            "ault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        SamlRequestParameters GetSamlRequestParameters(LicenseDatabase database, string providerName, string stsAlias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParameters", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersResp" +
            "onse")]
        System.Threading.Tasks.Task<SamlRequestParameters> GetSamlRequestParametersAsync(LicenseDatabase database, string providerName, string stsAlias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersByEntityID", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersByEntit" +
            "yIDResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersByEntit" +
            "yIDLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        SamlRequestParameters GetSamlRequestParametersByEntityID(LicenseDatabase database, string entityID, string stsAlias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersByEntityID", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlRequestParametersByEntit" +
            "yIDResponse")]
        System.Threading.Tasks.Task<SamlRequestParameters> GetSamlRequestParametersByEntityIDAsync(LicenseDatabase database, string entityID, string stsAlias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlLoginDefaultLandingUrl", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlLoginDefaultLandingUrlRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlLoginDefaultLandingUrl" +
            "LMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        string GetSamlLoginDefaultLandingUrl(LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlLoginDefaultLandingUrl", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlLoginDefaultLandingUrlRes" +
            "ponse")]
        System.Threading.Tasks.Task<string> GetSamlLoginDefaultLandingUrlAsync(LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/ParseSamlIdPMetadata", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/ParseSamlIdPMetadataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/ParseSamlIdPMetadataLMFaultFau" +
            "lt", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        SamlMetadata ParseSamlIdPMetadata(SessionToken token, LicenseDatabase database, string metadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/ParseSamlIdPMetadata", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/ParseSamlIdPMetadataResponse")]
        System.Threading.Tasks.Task<SamlMetadata> ParseSamlIdPMetadataAsync(SessionToken token, LicenseDatabase database, string metadata);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GenerateSPMetadata", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GenerateSPMetadataResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GenerateSPMetadataLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        string GenerateSPMetadata(SessionToken token, LicenseDatabase database, int id, SamlMetadataParameters param);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GenerateSPMetadata", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GenerateSPMetadataResponse")]
        System.Threading.Tasks.Task<string> GenerateSPMetadataAsync(SessionToken token, LicenseDatabase database, int id, SamlMetadataParameters param);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlSettings", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlSettingsLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        SamlSettings GetSamlSettings(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlSettings", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetSamlSettingsResponse")]
        System.Threading.Tasks.Task<SamlSettings> GetSamlSettingsAsync(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlSettings", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlSettingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlSettingsLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int SetSamlSettings(SessionToken token, LicenseDatabase database, SamlSettings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlSettings", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlSettingsResponse")]
        System.Threading.Tasks.Task<int> SetSamlSettingsAsync(SessionToken token, LicenseDatabase database, SamlSettings settings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetClaimMappings", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetClaimMappingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetClaimMappingsLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int SetClaimMappings(SessionToken token, LicenseDatabase database, int providerID, ClaimMapping[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetClaimMappings", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetClaimMappingsResponse")]
        System.Threading.Tasks.Task<int> SetClaimMappingsAsync(SessionToken token, LicenseDatabase database, int providerID, ClaimMapping[] mappings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlContacts", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlContactsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlContactsLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int SetSamlContacts(SessionToken token, LicenseDatabase database, int providerID, SamlContact[] contacts);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlContacts", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetSamlContactsResponse")]
        System.Threading.Tasks.Task<int> SetSamlContactsAsync(SessionToken token, LicenseDatabase database, int providerID, SamlContact[] contacts);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TestIdentityProviderLdapConnection", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TestIdentityProviderLdapConnectio" +
            "nResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/TestIdentityProviderLdapConnectio" +
            "nLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        void TestIdentityProviderLdapConnection(SessionToken token, LicenseDatabase database, int providerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TestIdentityProviderLdapConnection", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TestIdentityProviderLdapConnectio" +
            "nResponse")]
        System.Threading.Tasks.Task TestIdentityProviderLdapConnectionAsync(SessionToken token, LicenseDatabase database, int providerID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/CacheIdentityProviderDirectoryGroups", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/CacheIdentityProviderDirector" +
            "yGroupsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/CacheIdentityProviderDirector" +
            "yGroupsLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        void CacheIdentityProviderDirectoryGroups(SessionToken token, LicenseDatabase database, int providerID, SidAndName[] groups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/CacheIdentityProviderDirectoryGroups", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/CacheIdentityProviderDirector" +
            "yGroupsResponse")]
        System.Threading.Tasks.Task CacheIdentityProviderDirectoryGroupsAsync(SessionToken token, LicenseDatabase database, int providerID, SidAndName[] groups);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailServerWithACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailServerWithACEsResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailServerWithACEsLMFa" +
            "ultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int RegisterMailServerWithACEs(SessionToken token, LicenseDatabase database, MailServer server, string password, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailServerWithACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailServerWithACEsResponse" +
            "")]
        System.Threading.Tasks.Task<int> RegisterMailServerWithACEsAsync(SessionToken token, LicenseDatabase database, MailServer server, string password, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TestExistingMailServer", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TestExistingMailServerResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/TestExistingMailServerLMFaultF" +
            "ault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int TestExistingMailServer(SessionToken token, LicenseDatabase database, int id, string recipient, string subject, string text);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TestExistingMailServer", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TestExistingMailServerResponse" +
            "")]
        System.Threading.Tasks.Task<int> TestExistingMailServerAsync(SessionToken token, LicenseDatabase database, int id, string recipient, string subject, string text);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TestForthcomingMailServer", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TestForthcomingMailServerResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/TestForthcomingMailServerLMFaultFa" +
            "ult", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int TestForthcomingMailServer(SessionToken token, LicenseDatabase database, MailServer mailServer, string password, string recipient, string subject, string text);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TestForthcomingMailServer", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TestForthcomingMailServerResp" +
            "onse")]
        System.Threading.Tasks.Task<int> TestForthcomingMailServerAsync(SessionToken token, LicenseDatabase database, MailServer mailServer, string password, string recipient, string subject, string text);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMailServerACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetMailServerACEsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMailServerACEsLMFaultFaul" +
            "t", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        AccessControlEntry[] GetMailServerACEs(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMailServerACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetMailServerACEsResponse")]
        System.Threading.Tasks.Task<AccessControlEntry[]> GetMailServerACEsAsync(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetMailServerACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetMailServerACEsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetMailServerACEsLMFaultFaul" +
            "t", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int SetMailServerACEs(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetMailServerACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetMailServerACEsResponse")]
        System.Threading.Tasks.Task<int> SetMailServerACEsAsync(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailNotificationTemplateWit" +
            "hACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailNotificationTemplateWith" +
            "ACEsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailNotificationTemplat" +
            "eWithACEsLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int RegisterMailNotificationTemplateWithACEs(SessionToken token, LicenseDatabase database, MailNotificationTemplate template, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailNotificationTemplateWit" +
            "hACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RegisterMailNotificationTemplateWith" +
            "ACEsResponse")]
        System.Threading.Tasks.Task<int> RegisterMailNotificationTemplateWithACEsAsync(SessionToken token, LicenseDatabase database, MailNotificationTemplate template, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMailNotificationTemplateACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetMailNotificationTemplateACEsResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMailNotificationTemplateA" +
            "CEsLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        AccessControlEntry[] GetMailNotificationTemplateACEs(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMailNotificationTemplateACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetMailNotificationTemplateACEsResp" +
            "onse")]
        System.Threading.Tasks.Task<AccessControlEntry[]> GetMailNotificationTemplateACEsAsync(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetMailNotificationTemplateACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetMailNotificationTemplateACEsRes" +
            "ponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetMailNotificationTemplateACE" +
            "sLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int SetMailNotificationTemplateACEs(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetMailNotificationTemplateACEs", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetMailNotificationTemplateACEsRes" +
            "ponse")]
        System.Threading.Tasks.Task<int> SetMailNotificationTemplateACEsAsync(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllUsersListing", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAllUsersListingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllUsersListingLMFaultFaul" +
            "t", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        User[] GetAllUsersListing(SessionToken token, LicenseDatabase database, UserListingParameters listingParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAllUsersListing", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAllUsersListingResponse")]
        System.Threading.Tasks.Task<User[]> GetAllUsersListingAsync(SessionToken token, LicenseDatabase database, UserListingParameters listingParams);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetUnsignedTokenEx2", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetUnsignedTokenEx2Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetUnsignedTokenEx2LMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        string GetUnsignedTokenEx2(SessionToken token, LicenseDatabase database, GetUnsignedTokenParameters parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetUnsignedTokenEx2", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetUnsignedTokenEx2Response")]
        System.Threading.Tasks.Task<string> GetUnsignedTokenEx2Async(SessionToken token, LicenseDatabase database, GetUnsignedTokenParameters parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UnlockUser", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UnlockUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/UnlockUserLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int UnlockUser(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/UnlockUser", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/UnlockUserResponse")]
        System.Threading.Tasks.Task<int> UnlockUserAsync(SessionToken token, LicenseDatabase database, int id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetRandomPassword", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetRandomPasswordResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetRandomPasswordLMFaultFaul" +
            "t", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        string GetRandomPassword(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetRandomPassword", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetRandomPasswordResponse")]
        System.Threading.Tasks.Task<string> GetRandomPasswordAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetUserListingPagination", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetUserListingPaginationRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetUserListingPaginationLMFau" +
            "ltFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        UserPaginationResult GetUserListingPagination(SessionToken token, LicenseDatabase database, TrusteeListingHelper helper);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetUserListingPagination", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetUserListingPaginationRespons" +
            "e")]
        System.Threading.Tasks.Task<UserPaginationResult> GetUserListingPaginationAsync(SessionToken token, LicenseDatabase database, TrusteeListingHelper helper);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetOrSetSamlGroup", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetOrSetSamlGroupResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetOrSetSamlGroupLMFaultFaul" +
            "t", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        string GetOrSetSamlGroup(SessionToken token, LicenseDatabase database, int providerID, string samlNameID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetOrSetSamlGroup", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetOrSetSamlGroupResponse")]
        System.Threading.Tasks.Task<string> GetOrSetSamlGroupAsync(SessionToken token, LicenseDatabase database, int providerID, string samlNameID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetGroupMembersPagination", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetGroupMembersPaginationRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetGroupMembersPaginationLM" +
            "FaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        MemberPaginationResult GetGroupMembersPagination(SessionToken token, LicenseDatabase database, string groupSID, TrusteeListingHelper helper);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetGroupMembersPagination", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetGroupMembersPaginationRespons" +
            "e")]
        System.Threading.Tasks.Task<MemberPaginationResult> GetGroupMembersPaginationAsync(SessionToken token, LicenseDatabase database, string groupSID, TrusteeListingHelper helper);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/ReactivateMasterLicenseWithFeature" +
            "Mask", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/ReactivateMasterLicenseWithFeatureM" +
            "askResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/ReactivateMasterLicenseWith" +
            "FeatureMaskLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        LicenseUpdateResult ReactivateMasterLicenseWithFeatureMask(SessionToken token, LicenseDatabase database, int featureMask, int flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/ReactivateMasterLicenseWithFeature" +
            "Mask", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/ReactivateMasterLicenseWithFeatureM" +
            "askResponse")]
        System.Threading.Tasks.Task<LicenseUpdateResult> ReactivateMasterLicenseWithFeatureMaskAsync(SessionToken token, LicenseDatabase database, int featureMask, int flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/ActivateMasterLicenseWithFeatureM" +
            "ask", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/ActivateMasterLicenseWithFeatureMask" +
            "Response")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/ActivateMasterLicenseWithFea" +
            "tureMaskLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        LicenseUpdateResult ActivateMasterLicenseWithFeatureMask(SessionToken token, LicenseDatabase database, string key, int featureMask, int flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/ActivateMasterLicenseWithFeatureM" +
            "ask", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/ActivateMasterLicenseWithFeatureMask" +
            "Response")]
        System.Threading.Tasks.Task<LicenseUpdateResult> ActivateMasterLicenseWithFeatureMaskAsync(SessionToken token, LicenseDatabase database, string key, int featureMask, int flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMasterLicenseRenewalInfo", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetMasterLicenseRenewalInfoRespons" +
            "e")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMasterLicenseRenewalInfoLM" +
            "FaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        MasterLicenseRenewalInfo GetMasterLicenseRenewalInfo(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetMasterLicenseRenewalInfo", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetMasterLicenseRenewalInfoRespons" +
            "e")]
        System.Threading.Tasks.Task<MasterLicenseRenewalInfo> GetMasterLicenseRenewalInfoAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RetryPendingMasterLicense", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RetryPendingMasterLicenseResp" +
            "onse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/RetryPendingMasterLicenseLMFaultF" +
            "ault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        LicenseUsageErrorInfo[] RetryPendingMasterLicense(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/RetryPendingMasterLicense", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/RetryPendingMasterLicenseResp" +
            "onse")]
        System.Threading.Tasks.Task<LicenseUsageErrorInfo[]> RetryPendingMasterLicenseAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/DeclinePendingMasterLicense", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/DeclinePendingMasterLicenseRe" +
            "sponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/DeclinePendingMasterLicenseLM" +
            "FaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        MasterLicenseRenewalInfo DeclinePendingMasterLicense(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/DeclinePendingMasterLicense", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/DeclinePendingMasterLicenseRe" +
            "sponse")]
        System.Threading.Tasks.Task<MasterLicenseRenewalInfo> DeclinePendingMasterLicenseAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TrimAuditRecords", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TrimAuditRecordsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/TrimAuditRecordsLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        void TrimAuditRecords(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/TrimAuditRecords", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/TrimAuditRecordsResponse")]
        System.Threading.Tasks.Task TrimAuditRecordsAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditConfig", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditConfigLMFaultFault", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        AuditConfig GetAuditConfig(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditConfig", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditConfigResponse")]
        System.Threading.Tasks.Task<AuditConfig> GetAuditConfigAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetAuditConfig", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetAuditConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetAuditConfigLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        int SetAuditConfig(SessionToken token, LicenseDatabase database, AuditConfig updatedConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetAuditConfig", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetAuditConfigResponse")]
        System.Threading.Tasks.Task<int> SetAuditConfigAsync(SessionToken token, LicenseDatabase database, AuditConfig updatedConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditReport", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditReportResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditReportLMFaultFault" +
            "", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        AuditReporter GetAuditReport(SessionToken token, LicenseDatabase database, AuditQueryHelper queryHelper);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditReport", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditReportResponse")]
        System.Threading.Tasks.Task<AuditReporter> GetAuditReportAsync(SessionToken token, LicenseDatabase database, AuditQueryHelper queryHelper);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditOperators", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditOperatorsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditOperatorsLMFaultFaul" +
            "t", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        SidAndName[] GetAuditOperators(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditOperators", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetAuditOperatorsResponse")]
        System.Threading.Tasks.Task<SidAndName[]> GetAuditOperatorsAsync(SessionToken token, LicenseDatabase database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetDefaultDatabase", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetDefaultDatabaseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/GetDefaultDatabaseLMFaultFa" +
            "ult", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        LicenseDatabase GetDefaultDatabase();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/GetDefaultDatabase", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/GetDefaultDatabaseResponse")]
        System.Threading.Tasks.Task<LicenseDatabase> GetDefaultDatabaseAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetConnectionString", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetConnectionStringRespo" +
            "nse")]
        [System.ServiceModel.FaultContractAttribute(typeof(LMFault), Action="http://Obnevio.LicenseManager/ILicenseManager2/SetConnectionStringLMFaultFa" +
            "ult", Name="LMFault", Namespace="http://obnevio.com/namespace/lm")]
        void SetConnectionString(SessionToken token, string realmName, string connectionString);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://Obnevio.LicenseManager/ILicenseManager2/SetConnectionString", ReplyAction="http://Obnevio.LicenseManager/ILicenseManager2/SetConnectionStringRespo" +
            "nse")]
        System.Threading.Tasks.Task SetConnectionStringAsync(SessionToken token, string realmName, string connectionString);
    }
}
