namespace Obnevio.LicenseManager.LMO.LicenseManagerService {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    /// <summary>
    /// Defines the license management Web service
    /// </summary>
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class LicenseManager2Client : ClientBase<ILicenseManager2>, ILicenseManager2 {

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager2Client"/> class.
        /// </summary>
        public LicenseManager2Client() {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager2Client"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint identifier</param>
        public LicenseManager2Client(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager2Client"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint identifier</param>
        /// <param name="remoteAddress">Remote address</param>
        public LicenseManager2Client(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager2Client"/> class.
        /// </summary>
        /// <param name="endpointConfigurationName">Endpoint identifier</param>
        /// <param name="remoteAddress">Remote address</param>
        public LicenseManager2Client(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManager2Client"/> class.
        /// </summary>
        /// <param name="binding">The binding to use</param>
        /// <param name="remoteAddress">Remote address</param>
        public LicenseManager2Client(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Registers a new STS setting with the license database
        /// </summary>
        /// <remarks>
        /// Common STS realm names are IWA (Windows authentication),
        /// FederationProvider (WS-federation), and
        ///  UsernamePassword (for username/password authentication)
        /// </remarks>
        public int RegisterSTS(SessionToken token, LicenseDatabase database, STSSettings settings) {
            return base.Channel.RegisterSTS(token, database, settings);
        }
        
        /// <summary>
        /// Registers a new STS setting with the license database
        /// </summary>
        /// <remarks>
        /// Common STS realm names are IWA (Windows authentication),
        /// FederationProvider (WS-federation), and
        ///  UsernamePassword (for username/password authentication)
        /// </remarks>
        public System.Threading.Tasks.Task<int> RegisterSTSAsync(SessionToken token, LicenseDatabase database, STSSettings settings) {
            return base.Channel.RegisterSTSAsync(token, database, settings);
        }
        
        /// <summary>
        /// Updates an existing STS setting within the license database
        /// </summary>
        public int UpdateSTS(SessionToken token, LicenseDatabase database, STSSettings settings) {
            return base.Channel.UpdateSTS(token, database, settings);
        }
        
        /// <summary>
        /// Updates an existing STS setting within the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> UpdateSTSAsync(SessionToken token, LicenseDatabase database, STSSettings settings) {
            return base.Channel.UpdateSTSAsync(token, database, settings);
        }
        
        /// <summary>
        /// Unregisters an existing STS setting from the license database
        /// </summary>
        public int UnregisterSTS(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.UnregisterSTS(token, database, id);
        }
        
        /// <summary>
        /// Unregisters an existing STS setting from the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> UnregisterSTSAsync(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.UnregisterSTSAsync(token, database, id);
        }
        
        /// <summary>
        /// Retrieves all STS configurations from the license database
        /// </summary>
        public STSSettings[] GetAllSTSs(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetAllSTSs(token, database);
        }
        
        /// <summary>
        /// Retrieves all STS configurations from the license database
        /// </summary>
        public System.Threading.Tasks.Task<STSSettings[]> GetAllSTSsAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetAllSTSsAsync(token, database);
        }
        
        /// <summary>
        /// Retrieves an STS configuration from the license database
        /// based upon its identifier
        /// </summary>
        public STSSettings GetSTS(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetSTS(token, database, id);
        }
        
        /// <summary>
        /// Retrieves an STS configuration from the license database
        /// based upon its identifier
        /// </summary>
        public System.Threading.Tasks.Task<STSSettings> GetSTSAsync(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetSTSAsync(token, database, id);
        }
        
        /// <summary>
        /// Registers a token signing certificate within the license database
        /// </summary>
        public int RegisterTokenSigningCertificate(SessionToken token, LicenseDatabase database, TokenSigningCertificate certificate) {
            return base.Channel.RegisterTokenSigningCertificate(token, database, certificate);
        }
        
        /// <summary>
        /// Registers a token signing certificate within the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> RegisterTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, TokenSigningCertificate certificate) {
            return base.Channel.RegisterTokenSigningCertificateAsync(token, database, certificate);
        }
        
        /// <summary>
        /// Removes an existing token signing certificate from the license database
        /// </summary>
        public int UnregisterTokenSigningCertificate(SessionToken token, LicenseDatabase database, int providerID, string thumbprint) {
            return base.Channel.UnregisterTokenSigningCertificate(token, database, providerID, thumbprint);
        }
        
        /// <summary>
        /// Removes an existing token signing certificate from the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> UnregisterTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, int providerID, string thumbprint) {
            return base.Channel.UnregisterTokenSigningCertificateAsync(token, database, providerID, thumbprint);
        }
        
        /// <summary>
        /// Updates an existing token signing certificate within the license database
        /// </summary>
        public int UpdateTokenSigningCertificate(SessionToken token, LicenseDatabase database, TokenSigningCertificateUpdateHelper certificate) {
            return base.Channel.UpdateTokenSigningCertificate(token, database, certificate);
        }
        
        /// <summary>
        /// Updates an existing token signing certificate within the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> UpdateTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, TokenSigningCertificateUpdateHelper certificate) {
            return base.Channel.UpdateTokenSigningCertificateAsync(token, database, certificate);
        }
        
        /// <summary>
        /// Retrieves a token signing certificate
        /// </summary>
        public TokenSigningCertificate GetTokenSigningCertificate(SessionToken token, LicenseDatabase database, int providerID, string thumbprint) {
            return base.Channel.GetTokenSigningCertificate(token, database, providerID, thumbprint);
        }
        
        /// <summary>
        /// Retrieves a token signing certificate
        /// </summary>
        public System.Threading.Tasks.Task<TokenSigningCertificate> GetTokenSigningCertificateAsync(SessionToken token, LicenseDatabase database, int providerID, string thumbprint) {
            return base.Channel.GetTokenSigningCertificateAsync(token, database, providerID, thumbprint);
        }
        
        /// <summary>
        /// Returns the LF-SPN federation metadata for Repository Servers
        /// and Auth API servers
        /// </summary>
        public FederationMetadata GetFederationMetadata(SessionToken token, LicenseDatabase database, string host) {
            return base.Channel.GetFederationMetadata(token, database, host);
        }
        
        /// <summary>
        /// Returns the LF-SPN federation metadata for Repository Servers
        /// and Auth API servers
        /// </summary>
        public System.Threading.Tasks.Task<FederationMetadata> GetFederationMetadataAsync(SessionToken token, LicenseDatabase database, string host) {
            return base.Channel.GetFederationMetadataAsync(token, database, host);
        }
        
        /// <summary>
        /// Retrieves a redirect URL that kicks off the federation provider
        /// login sequence.
        /// </summary>
        /// &lt;retstmt&gt;The URL used to kick off federation provider login&lt;/retstmt&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;providerName&quot;&gt;Identity provider name&lt;/param&gt;
        /// &lt;param name=&quot;targetUrl&quot;&gt;The URL to redirect to once the login sequence is complete&lt;/param&gt;
        public string GetFederatedLoginRedirectUrl(LicenseDatabase database, string providerName, string targetUrl) {
            return base.Channel.GetFederatedLoginRedirectUrl(database, providerName, targetUrl);
        }
        
        /// <summary>
        /// Retrieves a redirect URL that kicks off the federation provider
        /// login sequence.
        /// </summary>
        /// &lt;retstmt&gt;The URL used to kick off federation provider login&lt;/retstmt&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;providerName&quot;&gt;Identity provider name&lt;/param&gt;
        /// &lt;param name=&quot;targetUrl&quot;&gt;The URL to redirect to once the login sequence is complete&lt;/param&gt;
        public System.Threading.Tasks.Task<string> GetFederatedLoginRedirectUrlAsync(LicenseDatabase database, string providerName, string targetUrl) {
            return base.Channel.GetFederatedLoginRedirectUrlAsync(database, providerName, targetUrl);
        }
        
        /// <summary>
        /// Retrieves all identity providers by type (federation provider or native)
        /// </summary>
        public IdentityProvider[] GetIdentityProvidersByType(SessionToken token, LicenseDatabase database, IdentityProviderType type) {
            return base.Channel.GetIdentityProvidersByType(token, database, type);
        }
        
        /// <summary>
        /// Retrieves all identity providers by type (federation provider or native)
        /// </summary>
        public System.Threading.Tasks.Task<IdentityProvider[]> GetIdentityProvidersByTypeAsync(SessionToken token, LicenseDatabase database, IdentityProviderType type) {
            return base.Channel.GetIdentityProvidersByTypeAsync(token, database, type);
        }
        
        /// <summary>
        /// Retrieves all identity providers based on options
        /// </summary>
        public IdentityProvider[] GetIdentityProvidersByOptions(SessionToken token, LicenseDatabase database, IdentityProviderListingHelper options) {
            return base.Channel.GetIdentityProvidersByOptions(token, database, options);
        }
        
        /// <summary>
        /// Retrieves all identity providers based on options
        /// </summary>
        public System.Threading.Tasks.Task<IdentityProvider[]> GetIdentityProvidersByOptionsAsync(SessionToken token, LicenseDatabase database, IdentityProviderListingHelper options) {
            return base.Channel.GetIdentityProvidersByOptionsAsync(token, database, options);
        }
        
        /// <summary>
        /// Retrieves federation login options. The options include
        /// the login logo and HRD web service URL.
        /// </summary>
        public FederationLoginOption[] GetAllFederationLoginOptions(LicenseDatabase database) {
            return base.Channel.GetAllFederationLoginOptions(database);
        }
        
        /// <summary>
        /// Retrieves federation login options. The options include
        /// the login logo and HRD web service URL.
        /// </summary>
        public System.Threading.Tasks.Task<FederationLoginOption[]> GetAllFederationLoginOptionsAsync(LicenseDatabase database) {
            return base.Channel.GetAllFederationLoginOptionsAsync(database);
        }
        
        /// <summary>
        /// Returns the equivalent of a
        /// SAML AuthNRequest as a SAMLRequest parameter to an HTTP Post
        /// binding
        /// </summary>
        /// &lt;returns&gt;Request parameter&lt;/returns&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;providerName&quot;&gt;Identity provider name&lt;/param&gt;
        /// &lt;param name=&quot;stsAlias&quot;&gt;LF-STS alias name&lt;/param&gt;
        public SamlRequestParameters GetSamlRequestParameters(LicenseDatabase database, string providerName, string stsAlias) {
            return base.Channel.GetSamlRequestParameters(database, providerName, stsAlias);
        }
        
        /// <summary>
        /// Returns the equivalent of a
        /// SAML AuthNRequest as a SAMLRequest parameter to an HTTP Post
        /// binding
        /// </summary>
        /// &lt;returns&gt;Request parameter&lt;/returns&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;providerName&quot;&gt;Identity provider name&lt;/param&gt;
        /// &lt;param name=&quot;stsAlias&quot;&gt;LF-STS alias name&lt;/param&gt;
        public System.Threading.Tasks.Task<SamlRequestParameters> GetSamlRequestParametersAsync(LicenseDatabase database, string providerName, string stsAlias) {
            return base.Channel.GetSamlRequestParametersAsync(database, providerName, stsAlias);
        }
        
        /// <summary>
        /// Returns the equivalent of a
        /// SAML AuthNRequest as a SAMLRequest parameter to an HTTP Post
        /// binding
        /// </summary>
        /// &lt;returns&gt;Request parameter&lt;/returns&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;entityID&quot;&gt;Identity provider name&lt;/param&gt;
        /// &lt;param name=&quot;stsAlias&quot;&gt;LF-STS alias name&lt;/param&gt;
        public SamlRequestParameters GetSamlRequestParametersByEntityID(LicenseDatabase database, string entityID, string stsAlias) {
            return base.Channel.GetSamlRequestParametersByEntityID(database, entityID, stsAlias);
        }
        
        /// <summary>
        /// Returns the equivalent of a
        /// SAML AuthNRequest as a SAMLRequest parameter to an HTTP Post
        /// binding
        /// </summary>
        /// &lt;returns&gt;Request parameter&lt;/returns&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;entityID&quot;&gt;Identity provider name&lt;/param&gt;
        /// &lt;param name=&quot;stsAlias&quot;&gt;LF-STS alias name&lt;/param&gt;
        public System.Threading.Tasks.Task<SamlRequestParameters> GetSamlRequestParametersByEntityIDAsync(LicenseDatabase database, string entityID, string stsAlias) {
            return base.Channel.GetSamlRequestParametersByEntityIDAsync(database, entityID, stsAlias);
        }
        
        /// <summary>
        /// Returns the SAML login default landing URL
        /// </summary>
        public string GetSamlLoginDefaultLandingUrl(LicenseDatabase database) {
            return base.Channel.GetSamlLoginDefaultLandingUrl(database);
        }
        
        /// <summary>
        /// Returns the SAML login default landing URL
        /// </summary>
        public System.Threading.Tasks.Task<string> GetSamlLoginDefaultLandingUrlAsync(LicenseDatabase database) {
            return base.Channel.GetSamlLoginDefaultLandingUrlAsync(database);
        }
        
        /// <summary>
        /// Parses SAML identity provider metadata and populates an
        /// identity provider and SAML settings object
        /// </summary>
        public SamlMetadata ParseSamlIdPMetadata(SessionToken token, LicenseDatabase database, string metadata) {
            return base.Channel.ParseSamlIdPMetadata(token, database, metadata);
        }
        
        /// <summary>
        /// Parses SAML identity provider metadata and populates an
        /// identity provider and SAML settings object
        /// </summary>
        public System.Threading.Tasks.Task<SamlMetadata> ParseSamlIdPMetadataAsync(SessionToken token, LicenseDatabase database, string metadata) {
            return base.Channel.ParseSamlIdPMetadataAsync(token, database, metadata);
        }
        
        /// <summary>
        /// Generates SAML 2.0 service provider metadata definition
        /// </summary>
        public string GenerateSPMetadata(SessionToken token, LicenseDatabase database, int id, SamlMetadataParameters param) {
            return base.Channel.GenerateSPMetadata(token, database, id, param);
        }
        
        /// <summary>
        /// Generates SAML 2.0 service provider metadata definition
        /// </summary>
        public System.Threading.Tasks.Task<string> GenerateSPMetadataAsync(SessionToken token, LicenseDatabase database, int id, SamlMetadataParameters param) {
            return base.Channel.GenerateSPMetadataAsync(token, database, id, param);
        }
        
        /// <summary>
        /// Retrieves the SAML settings of an identity provider
        /// </summary>
        public SamlSettings GetSamlSettings(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetSamlSettings(token, database, id);
        }
        
        /// <summary>
        /// Retrieves the SAML settings of an identity provider
        /// </summary>
        public System.Threading.Tasks.Task<SamlSettings> GetSamlSettingsAsync(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetSamlSettingsAsync(token, database, id);
        }
        
        /// <summary>
        /// Sets the SAML settings of an identity provider.
        /// Settings are ignored for removal. To remove SAML settigns, you
        /// must unregister the identity provider.
        /// </summary>
        public int SetSamlSettings(SessionToken token, LicenseDatabase database, SamlSettings settings) {
            return base.Channel.SetSamlSettings(token, database, settings);
        }
        
        /// <summary>
        /// Sets the SAML settings of an identity provider.
        /// Settings are ignored for removal. To remove SAML settigns, you
        /// must unregister the identity provider.
        /// </summary>
        public System.Threading.Tasks.Task<int> SetSamlSettingsAsync(SessionToken token, LicenseDatabase database, SamlSettings settings) {
            return base.Channel.SetSamlSettingsAsync(token, database, settings);
        }
        
        /// <summary>
        /// Sets LFS user properties to SAML claim URIs
        /// </summary>
        /// &lt;retstmt&gt;Returns 0 if successful, -1 if failed&lt;/retstmt&gt;
        /// &lt;param name=&quot;token&quot;&gt;Session token&lt;/param&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;providerID&quot;&gt;Identity provider identifier&lt;/param&gt;
        /// &lt;param name=&quot;mappings&quot;&gt;Collection of mappings&lt;/param&gt;
        public int SetClaimMappings(SessionToken token, LicenseDatabase database, int providerID, ClaimMapping[] mappings) {
            return base.Channel.SetClaimMappings(token, database, providerID, mappings);
        }
        
        /// <summary>
        /// Sets LFS user properties to SAML claim URIs
        /// </summary>
        /// &lt;retstmt&gt;Returns 0 if successful, -1 if failed&lt;/retstmt&gt;
        /// &lt;param name=&quot;token&quot;&gt;Session token&lt;/param&gt;
        /// &lt;param name=&quot;database&quot;&gt;Lic database&lt;/param&gt;
        /// &lt;param name=&quot;providerID&quot;&gt;Identity provider identifier&lt;/param&gt;
        /// &lt;param name=&quot;mappings&quot;&gt;Collection of mappings&lt;/param&gt;
        public System.Threading.Tasks.Task<int> SetClaimMappingsAsync(SessionToken token, LicenseDatabase database, int providerID, ClaimMapping[] mappings) {
            return base.Channel.SetClaimMappingsAsync(token, database, providerID, mappings);
        }
        
        /// <summary>
        /// Sets SAML contact information to be included in federation
        /// metadata
        /// </summary>
        /// &lt;retstmt&gt;Returns 0 if successful, -1 if failed&lt;/retstmt&gt;
        public int SetSamlContacts(SessionToken token, LicenseDatabase database, int providerID, SamlContact[] contacts) {
            return base.Channel.SetSamlContacts(token, database, providerID, contacts);
        }
        
        /// <summary>
        /// Sets SAML contact information to be included in federation
        /// metadata
        /// </summary>
        /// &lt;retstmt&gt;Returns 0 if successful, -1 if failed&lt;/retstmt&gt;
        public System.Threading.Tasks.Task<int> SetSamlContactsAsync(SessionToken token, LicenseDatabase database, int providerID, SamlContact[] contacts) {
            return base.Channel.SetSamlContactsAsync(token, database, providerID, contacts);
        }
        
        /// <summary>
        /// Tests connectivity to an LDAP directory
        /// </summary>
        /// &lt;exception cref=&quot;LdapConnectionTimeoutException&quot;&gt;Connection timeout&lt;/exception&gt;
        /// &lt;exception cref=&quot;LdapAuthenticationException&quot;&gt;Authentication error&lt;/exception&gt;
        /// &lt;exception cref=&quot;LdapServerDownException&quot;&gt;Server down&lt;/exception&gt;
        public void TestIdentityProviderLdapConnection(SessionToken token, LicenseDatabase database, int providerID) {
            base.Channel.TestIdentityProviderLdapConnection(token, database, providerID);
        }
        
        /// <summary>
        /// Tests connectivity to an LDAP directory
        /// </summary>
        /// &lt;exception cref=&quot;LdapConnectionTimeoutException&quot;&gt;Connection timeout&lt;/exception&gt;
        /// &lt;exception cref=&quot;LdapAuthenticationException&quot;&gt;Authentication error&lt;/exception&gt;
        /// &lt;exception cref=&quot;LdapServerDownException&quot;&gt;Server down&lt;/exception&gt;
        public System.Threading.Tasks.Task TestIdentityProviderLdapConnectionAsync(SessionToken token, LicenseDatabase database, int providerID) {
            return base.Channel.TestIdentityProviderLdapConnectionAsync(token, database, providerID);
        }
        
        /// <summary>
        /// Caches a list of SID Ldap security identifiers and
        /// their corresponding domain names.
        /// </summary>
        public void CacheIdentityProviderDirectoryGroups(SessionToken token, LicenseDatabase database, int providerID, SidAndName[] groups) {
            base.Channel.CacheIdentityProviderDirectoryGroups(token, database, providerID, groups);
        }
        
        /// <summary>
        /// Caches a list of SID Ldap security identifiers and
        /// their corresponding domain names.
        /// </summary>
        public System.Threading.Tasks.Task CacheIdentityProviderDirectoryGroupsAsync(SessionToken token, LicenseDatabase database, int providerID, SidAndName[] groups) {
            return base.Channel.CacheIdentityProviderDirectoryGroupsAsync(token, database, providerID, groups);
        }
        
        /// <summary>
        /// Registers a mail server in the license database
        /// </summary>
        public int RegisterMailServerWithACEs(SessionToken token, LicenseDatabase database, MailServer server, string password, AccessControlEntry[] aces) {
            return base.Channel.RegisterMailServerWithACEs(token, database, server, password, aces);
        }
        
        /// <summary>
        /// Registers a mail server in the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> RegisterMailServerWithACEsAsync(SessionToken token, LicenseDatabase database, MailServer server, string password, AccessControlEntry[] aces) {
            return base.Channel.RegisterMailServerWithACEsAsync(token, database, server, password, aces);
        }
        
        /// <summary>
        /// Tests an already registered mail server by
        /// sending the sender of the specified token an e-mail
        /// with the specified text and subject to their
        /// mail address
        /// </summary>
        public int TestExistingMailServer(SessionToken token, LicenseDatabase database, int id, string recipient, string subject, string text) {
            return base.Channel.TestExistingMailServer(token, database, id, recipient, subject, text);
        }
        
        /// <summary>
        /// Tests an already registered mail server by
        /// sending the sender of the specified token an e-mail
        /// with the specified text and subject to their
        /// mail address
        /// </summary>
        public System.Threading.Tasks.Task<int> TestExistingMailServerAsync(SessionToken token, LicenseDatabase database, int id, string recipient, string subject, string text) {
            return base.Channel.TestExistingMailServerAsync(token, database, id, recipient, subject, text);
        }
        
        /// <summary>
        /// Tests a mail server by sending the sender of the
        /// specified token an e-mail with the specified text
        /// and subject to their mail address
        /// </summary>
        public int TestForthcomingMailServer(SessionToken token, LicenseDatabase database, MailServer mailServer, string password, string recipient, string subject, string text) {
            return base.Channel.TestForthcomingMailServer(token, database, mailServer, password, recipient, subject, text);
        }
        
        /// <summary>
        /// Tests a mail server by sending the sender of the
        /// specified token an e-mail with the specified text
        /// and subject to their mail address
        /// </summary>
        public System.Threading.Tasks.Task<int> TestForthcomingMailServerAsync(SessionToken token, LicenseDatabase database, MailServer mailServer, string password, string recipient, string subject, string text) {
            return base.Channel.TestForthcomingMailServerAsync(token, database, mailServer, password, recipient, subject, text);
        }
        
        /// <summary>
        /// Returns the access control entries associated with
        /// the specified mail server
        /// </summary>
        public AccessControlEntry[] GetMailServerACEs(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetMailServerACEs(token, database, id);
        }
        
        /// <summary>
        /// Returns the access control entries associated with
        /// the specified mail server
        /// </summary>
        public System.Threading.Tasks.Task<AccessControlEntry[]> GetMailServerACEsAsync(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetMailServerACEsAsync(token, database, id);
        }
        
        /// <summary>
        /// Sets the access control entries associated with the specified
        /// mail server
        /// </summary>
        public int SetMailServerACEs(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces) {
            return base.Channel.SetMailServerACEs(token, database, id, aces);
        }
        
        /// <summary>
        /// Sets the access control entries associated with the specified
        /// mail server
        /// </summary>
        public System.Threading.Tasks.Task<int> SetMailServerACEsAsync(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces) {
            return base.Channel.SetMailServerACEsAsync(token, database, id, aces);
        }
        
        /// <summary>
        /// Registers a mail notification template within the license database
        /// </summary>
        public int RegisterMailNotificationTemplateWithACEs(SessionToken token, LicenseDatabase database, MailNotificationTemplate template, AccessControlEntry[] aces) {
            return base.Channel.RegisterMailNotificationTemplateWithACEs(token, database, template, aces);
        }
        
        /// <summary>
        /// Registers a mail notification template within the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> RegisterMailNotificationTemplateWithACEsAsync(SessionToken token, LicenseDatabase database, MailNotificationTemplate template, AccessControlEntry[] aces) {
            return base.Channel.RegisterMailNotificationTemplateWithACEsAsync(token, database, template, aces);
        }
        
        /// <summary>
        /// Returns the access controls associated with this mail notification template
        /// </summary>
        public AccessControlEntry[] GetMailNotificationTemplateACEs(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetMailNotificationTemplateACEs(token, database, id);
        }
        
        /// <summary>
        /// Returns the access controls associated with this mail notification template
        /// </summary>
        public System.Threading.Tasks.Task<AccessControlEntry[]> GetMailNotificationTemplateACEsAsync(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.GetMailNotificationTemplateACEsAsync(token, database, id);
        }
        
        /// <summary>
        /// Sets the Access Controls associated with this
        /// mail notification template
        /// </summary>
        public int SetMailNotificationTemplateACEs(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces) {
            return base.Channel.SetMailNotificationTemplateACEs(token, database, id, aces);
        }
        
        /// <summary>
        /// Sets the Access Controls associated with this
        /// mail notification template
        /// </summary>
        public System.Threading.Tasks.Task<int> SetMailNotificationTemplateACEsAsync(SessionToken token, LicenseDatabase database, int id, AccessControlEntry[] aces) {
            return base.Channel.SetMailNotificationTemplateACEsAsync(token, database, id, aces);
        }
        
        public string GetUnsignedTokenEx2(SessionToken token, LicenseDatabase database, GetUnsignedTokenParameters parameters) {
            return base.Channel.GetUnsignedTokenEx2(token, database, parameters);
        }
        
        public System.Threading.Tasks.Task<string> GetUnsignedTokenEx2Async(SessionToken token, LicenseDatabase database, GetUnsignedTokenParameters parameters) {
            return base.Channel.GetUnsignedTokenEx2Async(token, database, parameters);
        }
        
        /// <summary>
        /// Returns all users from corresponding seat within a specific listing
        /// </summary>
        public User[] GetAllUsersListing(SessionToken token, LicenseDatabase database, UserListingParameters listingParams) {
            return base.Channel.GetAllUsersListing(token, database, listingParams);
        }
        
        /// <summary>
        /// Returns all users from corresponding seat within a specific listing
        /// </summary>
        public System.Threading.Tasks.Task<User[]> GetAllUsersListingAsync(SessionToken token, LicenseDatabase database, UserListingParameters listingParams) {
            return base.Channel.GetAllUsersListingAsync(token, database, listingParams);
        }
        
        /// <summary>
        /// Unlocks the specified user
        /// </summary>
        public int UnlockUser(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.UnlockUser(token, database, id);
        }
        
        /// <summary>
        /// Unlocks the specified user
        /// </summary>
        public System.Threading.Tasks.Task<int> UnlockUserAsync(SessionToken token, LicenseDatabase database, int id) {
            return base.Channel.UnlockUserAsync(token, database, id);
        }
        
        /// <summary>
        /// Returns a random password from a Obnevio Server
        /// </summary>
        public string GetRandomPassword(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetRandomPassword(token, database);
        }
        
        /// <summary>
        /// Returns a random password from a Obnevio Server
        /// </summary>
        public System.Threading.Tasks.Task<string> GetRandomPasswordAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetRandomPasswordAsync(token, database);
        }
        
        /// <summary>
        /// Returns all users from corresponding seat based on Listing Helper
        /// </summary>
        public UserPaginationResult GetUserListingPagination(SessionToken token, LicenseDatabase database, TrusteeListingHelper helper) {
            return base.Channel.GetUserListingPagination(token, database, helper);
        }
        
        /// <summary>
        /// Returns all users from corresponding seat based on Listing Helper
        /// </summary>
        public System.Threading.Tasks.Task<UserPaginationResult> GetUserListingPaginationAsync(SessionToken token, LicenseDatabase database, TrusteeListingHelper helper) {
            return base.Channel.GetUserListingPaginationAsync(token, database, helper);
        }
        
        /// <summary>
        /// Returns if SAML group exists for newly created SAML group or get the Group for Saml Name
        /// </summary>
        public string GetOrSetSamlGroup(SessionToken token, LicenseDatabase database, int providerID, string samlNameID) {
            return base.Channel.GetOrSetSamlGroup(token, database, providerID, samlNameID);
        }
        
        /// <summary>
        /// Returns if SAML group exists for newly created SAML group or get the Group for Saml Name
        /// </summary>
        public System.Threading.Tasks.Task<string> GetOrSetSamlGroupAsync(SessionToken token, LicenseDatabase database, int providerID, string samlNameID) {
            return base.Channel.GetOrSetSamlGroupAsync(token, database, providerID, samlNameID);
        }
        
        /// <summary>
        /// Returns all Group from corresponding seat based on Listing Helper
        /// </summary>
        public MemberPaginationResult GetGroupMembersPagination(SessionToken token, LicenseDatabase database, string groupSID, TrusteeListingHelper helper) {
            return base.Channel.GetGroupMembersPagination(token, database, groupSID, helper);
        }
        
        /// <summary>
        /// Returns all Group from corresponding seat based on Listing Helper
        /// </summary>
        public System.Threading.Tasks.Task<MemberPaginationResult> GetGroupMembersPaginationAsync(SessionToken token, LicenseDatabase database, string groupSID, TrusteeListingHelper helper) {
            return base.Channel.GetGroupMembersPaginationAsync(token, database, groupSID, helper);
        }
        
        /// <summary>
        /// Returns the default databases of each realm
        /// </summary>
        public LicenseDatabase GetDefaultDatabase() {
            return base.Channel.GetDefaultDatabase();
        }
        
        /// <summary>
        /// Returns the default databases of each realm
        /// </summary>
        public System.Threading.Tasks.Task<LicenseDatabase> GetDefaultDatabaseAsync() {
            return base.Channel.GetDefaultDatabaseAsync();
        }
        
        /// <summary>
        /// Activates a master serial number on the license server and
        /// disables license nag screens for LFS administrative tools.
        /// </summary>
        /// &lt;param name=&quot;key&quot;&gt;Master serial number to use for activation&lt;/param&gt;
        /// &lt;param name=&quot;featureMask&quot;&gt;Obnevio features to use with this serial number (visible features only)&lt;/param&gt;
        /// &lt;param name=&quot;flags&quot;&gt;Use the flags parameter to customize the activation&lt;/param&gt;
        public LicenseUpdateResult ActivateMasterLicenseWithFeatureMask(SessionToken token, LicenseDatabase database, string key, int featureMask, int flags) {
            return base.Channel.ActivateMasterLicenseWithFeatureMask(token, database, key, featureMask, flags);
        }
        
        /// <summary>
        /// Activates a master serial number on the license server and
        /// disables license nag screens for LFS administrative tools.
        /// </summary>
        /// &lt;param name=&quot;key&quot;&gt;Master serial number to use for activation&lt;/param&gt;
        /// &lt;param name=&quot;featureMask&quot;&gt;Obnevio features to use with this serial number (visible features only)&lt;/param&gt;
        /// &lt;param name=&quot;flags&quot;&gt;Use the flags parameter to customize the activation&lt;/param&gt;
        public System.Threading.Tasks.Task<LicenseUpdateResult> ActivateMasterLicenseWithFeatureMaskAsync(SessionToken token, LicenseDatabase database, string key, int featureMask, int flags) {
            return base.Channel.ActivateMasterLicenseWithFeatureMaskAsync(token, database, key, featureMask, flags);
        }
        
        /// <summary>
        /// Activates a master serial number with a feature mask on the
        /// license server
        /// </summary>
        /// &lt;param name=&quot;featureMask&quot;&gt;featureMask to use for activation&lt;/param&gt;
        /// &lt;param name=&quot;flags&quot;&gt;Use the flags parameter to customize the activation&lt;/param&gt;
        public LicenseUpdateResult ReactivateMasterLicenseWithFeatureMask(SessionToken token, LicenseDatabase database, int featureMask, int flags) {
            return base.Channel.ReactivateMasterLicenseWithFeatureMask(token, database, featureMask, flags);
        }
        
        /// <summary>
        /// Activates a master serial number with a feature mask on the
        /// license server
        /// </summary>
        /// &lt;param name=&quot;featureMask&quot;&gt;featureMask to use for activation&lt;/param&gt;
        /// &lt;param name=&quot;flags&quot;&gt;Use the flags parameter to customize the activation&lt;/param&gt;
        public System.Threading.Tasks.Task<LicenseUpdateResult> ReactivateMasterLicenseWithFeatureMaskAsync(SessionToken token, LicenseDatabase database, int featureMask, int flags) {
            return base.Channel.ReactivateMasterLicenseWithFeatureMaskAsync(token, database, featureMask, flags);
        }
        
        /// <summary>
        /// Gets the information about the master license renewal status.
        /// </summary>
        public MasterLicenseRenewalInfo GetMasterLicenseRenewalInfo(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetMasterLicenseRenewalInfo(token, database);
        }
        
        /// <summary>
        /// Gets the information about the master license renewal status.
        /// </summary>
        public System.Threading.Tasks.Task<MasterLicenseRenewalInfo> GetMasterLicenseRenewalInfoAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetMasterLicenseRenewalInfoAsync(token, database);
        }
        
        /// <summary>
        /// Retries to update pending licenses.
        /// </summary>
        public LicenseUsageErrorInfo[] RetryPendingMasterLicense(SessionToken token, LicenseDatabase database) {
            return base.Channel.RetryPendingMasterLicense(token, database);
        }
        
        /// <summary>
        /// Retries to update pending licenses.
        /// </summary>
        public System.Threading.Tasks.Task<LicenseUsageErrorInfo[]> RetryPendingMasterLicenseAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.RetryPendingMasterLicenseAsync(token, database);
        }
        
        /// <summary>
        /// Declines a pending license, which caused a performance degradation.
        /// </summary>
        public MasterLicenseRenewalInfo DeclinePendingMasterLicense(SessionToken token, LicenseDatabase database) {
            return base.Channel.DeclinePendingMasterLicense(token, database);
        }
        
        /// <summary>
        /// Declines a pending license, which caused a performance degradation.
        /// </summary>
        public System.Threading.Tasks.Task<MasterLicenseRenewalInfo> DeclinePendingMasterLicenseAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.DeclinePendingMasterLicenseAsync(token, database);
        }
        
        /// <summary>
        /// Trims audit records based on the audit record configuration
        /// </summary>
        public void TrimAuditRecords(SessionToken token, LicenseDatabase database) {
            base.Channel.TrimAuditRecords(token, database);
        }
        
        /// <summary>
        /// Trims audit records based on the audit record configuration
        /// </summary>
        public System.Threading.Tasks.Task TrimAuditRecordsAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.TrimAuditRecordsAsync(token, database);
        }
        
        /// <summary>
        /// Returns the audit configuration
        /// from the license database
        /// </summary>
        public AuditConfig GetAuditConfig(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetAuditConfig(token, database);
        }
        
        /// <summary>
        /// Returns the audit configuration
        /// from the license database
        /// </summary>
        public System.Threading.Tasks.Task<AuditConfig> GetAuditConfigAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetAuditConfigAsync(token, database);
        }
        
        /// <summary>
        /// Updates the audit configuration
        /// stored in the license database
        /// </summary>
        public int SetAuditConfig(SessionToken token, LicenseDatabase database, AuditConfig updatedConfig) {
            return base.Channel.SetAuditConfig(token, database, updatedConfig);
        }
        
        /// <summary>
        /// Updates the audit configuration
        /// stored in the license database
        /// </summary>
        public System.Threading.Tasks.Task<int> SetAuditConfigAsync(SessionToken token, LicenseDatabase database, AuditConfig updatedConfig) {
            return base.Channel.SetAuditConfigAsync(token, database, updatedConfig);
        }
        
        /// <summary>
        /// Gets the audit trail handler given a query
        /// </summary>
        public AuditReporter GetAuditReport(SessionToken token, LicenseDatabase database, AuditQueryHelper queryHelper) {
            return base.Channel.GetAuditReport(token, database, queryHelper);
        }
        
        /// <summary>
        /// Gets the audit trail handler given a query
        /// </summary>
        public System.Threading.Tasks.Task<AuditReporter> GetAuditReportAsync(SessionToken token, LicenseDatabase database, AuditQueryHelper queryHelper) {
            return base.Channel.GetAuditReportAsync(token, database, queryHelper);
        }
        
        /// <summary>
        /// Gets a list of distinct non-anonymous audit operators
        /// </summary>
        public SidAndName[] GetAuditOperators(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetAuditOperators(token, database);
        }
        
        /// <summary>
        /// Gets a list of distinct non-anonymous audit operators
        /// </summary>
        public System.Threading.Tasks.Task<SidAndName[]> GetAuditOperatorsAsync(SessionToken token, LicenseDatabase database) {
            return base.Channel.GetAuditOperatorsAsync(token, database);
        }
        
        /// <summary>
        /// Sets the connection string of a realm
        /// </summary>
        public void SetConnectionString(SessionToken token, string realmName, string connectionString) {
            base.Channel.SetConnectionString(token, realmName, connectionString);
        }
        
        /// <summary>
        /// Sets the connection string of a realm
        /// </summary>
        public System.Threading.Tasks.Task SetConnectionStringAsync(SessionToken token, string realmName, string connectionString) {
            return base.Channel.SetConnectionStringAsync(token, realmName, connectionString);
        }
    }
}
