using Obnevio.LicenseManager.LMO;
using Obnevio.LicenseManager.LMO.LicenseManagerService;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;

namespace Obnevio.IdentityModel
{
    /// <summary>
    /// An identity service backed by Self-Hosted Authority Server.
    /// </summary>
    public class LFDSIdentityService : LFSamlIdentityService
    {
        /// <summary>
        /// Signing keys are cached by server, then realm, then signing mode. Server and realm match
        /// case-insensitively, so "HostA" and "hosta" share one entry. Entries are added on first
        /// lookup, are only ever replaced by RefreshTokenSigningKeyCache, and are never removed.
        /// </summary>
        private ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<TokenSigningMode, System.Security.Cryptography.RSA>>> m_SigningKeyCache = new ConcurrentDictionary<string, ConcurrentDictionary<string, ConcurrentDictionary<TokenSigningMode, System.Security.Cryptography.RSA>>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A single shared instance, so its signing key cache is shared by every caller that falls
        /// back to the default.
        /// </summary>
        private static LFDSIdentityService m_DefaultInstance = new LFDSIdentityService();

        /// <summary>
        /// A default singleton instance of a Self-Hosted Authority Server identity service.
        /// </summary>
        public static LFDSIdentityService DefaultInstance { get { return m_DefaultInstance; } }

        /// <summary>
        /// A value that indicates whether renew is supported
        /// </summary>
        public override bool SupportsRenew { get { return true; } protected set { } }

        /// <summary>
        /// Asks the identity provider to cancel a session.
        /// </summary>
        /// <param name="sessionKey">The session key to cancel.</param>
        public override void CancelSession(string sessionKey)
        {
            // The session key is first resolved to its token through the configured identity
            // provider. CancelToken then opens a second connection, to the server named inside
            // that token.
            CancelToken(GetSecurityTokenStringFromSessionKey(sessionKey));
        }

        /// <summary>
        /// Asks the identity provider to cancel the session that was created with the given 
        /// secutity token string.
        /// </summary>
        /// <param name="securityTokenString">The session token representing the session to cancel.</param>
        public override void CancelToken(string securityTokenString)
        {
            // extract the server and realm
            string server;
            string realm;
            bool serverUsesSsl;
            // The server and SSL flag come from the token itself, not from IdentityProvider or
            // UseSsl, so the token is cancelled on the server that issued it.
            if (Utils.GetLfdsContextFromToken(securityTokenString, out server, out realm, out serverUsesSsl) == false)
            {
                throw new InvalidIdentityModelTokenException();
            }

            try
            {
                using (Server lfdsServer = Server.Connect(server, serverUsesSsl, UseAltService))
                {
                    // Cancellation goes through the server connection alone; the realm read from
                    // the token is not passed.
                    SessionTokenFactory.CancelToken(lfdsServer, securityTokenString);
                }
            }
            catch (LMOException ex)
            {
                // ConvertLmoException throws its own exception for most codes. For the listed
                // credential and account codes it returns the original LMOException, which is
                // thrown here.
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Gets a bearer token given a list of login parameters.
        /// </summary>
        /// <param name="loginParameters">A dictionary of the login parameters to log in with.</param>
        /// <returns>The security token represented wrapped in a string.</returns>
        public override string GetBearerToken(Dictionary<string, string> loginParameters)
        {
            if (loginParameters == null)
                throw new ArgumentNullException(nameof(loginParameters));

            try
            {
                // Built only from the parameter bag, before any connection is opened.
                SessionTokenParameters sessionTokenParameters = BuildSessionTokenParameters(loginParameters);
                using (Server server = Server.Connect(IdentityProvider, UseSsl, UseAltService))
                {
                    // The named-realm lookup is used whenever a Realm key is present, even with an
                    // empty value. Only an absent key falls back to the server's default database.
                    Database realm = loginParameters.ContainsKey(LFDSLoginParameters.Realm)
                        ? server.GetDatabaseByRealmName(ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Realm))
                        : server.GetDefaultDatabase();

                    // The token is read back from the realm after login, inside the using block,
                    // before the server connection is disposed.
                    SessionTokenFactory.Login(realm, sessionTokenParameters);
                    return realm.GetSerializedToken();
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Gets a bearer token given a list of login parameters.
        /// </summary>
        /// <param name="loginParameters">A dictionary of the login parameters to log in with.</param>
        /// <returns>The security token represented wrapped in a string.</returns>
        public override SecurityTokenData GetBearerToken2(Dictionary<string, string> loginParameters)
        {
            // Check the parameters.
            if (loginParameters == null)
                throw new ArgumentNullException(nameof(loginParameters));

            try
            {
                // Create the session token parameters object from the passed-in parameter bag.
                var sessionTokenParameters = this.BuildSessionTokenParameters(loginParameters);

                // Log in.
                using (Server server = Server.Connect(this.IdentityProvider, this.UseSsl, this.UseAltService))
                {
                    // Create the security token based on the fetched assertion.
                    var securityTokenData = SessionTokenFactory.Login2(
                        loginParameters.ContainsKey(LFDSLoginParameters.Realm)
                            ? server.GetDatabaseByRealmName(ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Realm))
                            : server.GetDefaultDatabase(),
                        sessionTokenParameters);
                    // The token type is carried as its integer value, so SecurityTokenData holds
                    // no license manager enum.
                    return new SecurityTokenData((int)securityTokenData.Type, securityTokenData.Token);
                }
            }
            catch (LMOException ex)
            {
                throw this.ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Given any security token string, this method will renew its expiration 
        /// by asking its issuer for a new assertion.
        /// </summary>
        /// <param name="securityTokenString">The security token string to renew.</param>
        /// <returns>The renewed security token string.</returns>
        public override string GetRenewedSecurityTokenString(string securityTokenString)
        {
            // extract the server and realm
            string server;
            string realm;
            bool serverUsesSsl;
            // As in CancelToken, the server, realm and SSL flag are taken from the token, not from
            // this service's settings.
            if (Utils.GetLfdsContextFromToken(securityTokenString, out server, out realm, out serverUsesSsl) == false)
            {
                throw new InvalidIdentityModelSessionException();
            }

            // A token that parses but names no server or realm cannot be renewed, because renewal
            // is asked of a named realm.
            if (String.IsNullOrEmpty(server) || String.IsNullOrEmpty(realm))
            {
                throw new InvalidIdentityModelSessionException();
            }

            try
            {
                using (Server lfdsServer = Server.Connect(server, serverUsesSsl, UseAltService))
                {
                    // Renewal goes to the realm named in the token, never to the server's default
                    // database.
                    var securityTokenData = SessionTokenFactory.RenewAssertion(lfdsServer.GetDatabaseByRealmName(realm), securityTokenString);
                    return securityTokenData.SerializedToken;
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Given a serialized SAML assertion, retrieves the security token handler required to process it.
        /// </summary>
        /// <param name="samlAssertion">The serialized SAML assertion.</param>
        /// <returns>The security token handler collection.</returns>
        protected override SecurityTokenHandlerCollection GetSecurityTokenHandlerCollection(string samlAssertion)
        {
            // A new collection is built for every call, so no handler configuration is shared
            // between assertions.
            SecurityTokenHandlerCollection securityTokenHandlerCollection = new SecurityTokenHandlerCollection();
            securityTokenHandlerCollection.Configuration.IssuerNameRegistry = new LFIssuerNameRegistry();
            // Only SAML 2.0 assertions can be read by this collection.
            securityTokenHandlerCollection.Add(new Saml2SecurityTokenHandler());
            // The issuer's RSA key is looked up through this service's signing key cache.
            securityTokenHandlerCollection.Configuration.IssuerTokenResolver = GetSecurityTokenResolver();
            // The audience restriction is not checked, so an assertion is accepted whatever
            // audience it names.
            securityTokenHandlerCollection.Configuration.AudienceRestriction.AudienceMode = System.IdentityModel.Selectors.AudienceUriMode.Never;
            return securityTokenHandlerCollection;
        }

        /// <summary>
        /// Returns a SecurityTokenResolver associated with this identity service.
        /// </summary>
        /// <returns>An identity service-specific SecurityTokenResolver.</returns>
        public override SecurityTokenResolver GetSecurityTokenResolver()
        {
            // Bound to this instance so that key lookups use this service's cache, not the default
            // instance's.
            LFDSSecurityTokenResolver resolver = new LFDSSecurityTokenResolver();
            resolver.IdentityService = this;
            return resolver;
        }

        /// <summary>
        /// Fetches the security token string represented by a session key.
        /// </summary>
        /// <param name="sessionKey">The session key.</param>
        /// <returns>The security token represented by the session token.</returns>
        public override string GetSecurityTokenStringFromSessionKey(string sessionKey)
        {
            try
            {
                using (Server server = Server.Connect(IdentityProvider, UseSsl, UseAltService))
                {
                    // Uses the configured identity provider, not a server taken from the session
                    // key.
                    return SessionTokenFactory.GetSecurityToken(server, sessionKey);
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Given a dictionary of parameters, exchanges them for a session key.  It will either return a session key
        /// or throw an exception.
        /// </summary>
        /// <param name="loginParameters">The dictionary of login parameters to pass to the identity provider.</param>
        /// <param name="additionalResponseData">Receives any additional response data returned by the Identity Service.</param>
        /// <returns>The session key.</returns>
        public override string GetSessionKey(Dictionary<string, string> loginParameters, Dictionary<string, string> additionalResponseData = null)
        {
            if (loginParameters == null)
                throw new ArgumentNullException(nameof(loginParameters));

            try
            {
                SessionTokenParameters sessionTokenParameters = BuildSessionTokenParameters(loginParameters);
                using (Server server = Server.Connect(IdentityProvider, UseSsl, UseAltService))
                {
                    // Same realm selection as GetBearerToken: a present Realm key, even empty,
                    // selects a named lookup.
                    Database realm = loginParameters.ContainsKey(LFDSLoginParameters.Realm)
                        ? server.GetDatabaseByRealmName(ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Realm))
                        : server.GetDefaultDatabase();

                    SessionTokenFactory.Login(realm, sessionTokenParameters);
                    // Returns the session token text, where GetBearerToken returns the serialized
                    // token.
                    return realm.GetSessionToken().Token;
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// In the case of federated login, this method returns the url that the user needs to redirect to in order to log in via 
        /// STS.
        /// </summary>
        /// <param name="loginParameters">The dictionary of login parameters to pass to the identity provider.</param>
        /// <param name="additionalResponseData">Receives any additional response data returned by the Identity Service.</param>
        public override void GetFederatedLoginRedirectLink(Dictionary<string, string> loginParameters, Dictionary<string, string> additionalResponseData = null)
        {
            if (loginParameters == null)
                throw new ArgumentNullException(nameof(loginParameters));

            try
            {
                using (Server server = Server.Connect(IdentityProvider, UseSsl, UseAltService))
                {
                    // A realm is required here. Unlike login, there is no fallback to the default
                    // database.
                    Database realm = server.GetDatabaseByRealmName(ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Realm));
                    string originalRequestUrl = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.OriginalRequestUrl);
                    string idpName = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.IdentityProvider);
                    string locationUrl = realm.GetFederatedLoginRedirectUrl(idpName, originalRequestUrl);

                    // The redirect URL reaches the caller only through additionalResponseData.
                    // When that is null, the server is still contacted but the URL is discarded.
                    if (additionalResponseData != null)
                    {
                        // Add the LocationURL to the dictionary.
                        additionalResponseData["LocationURL"] = locationUrl;
                    }
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Gets the SAML request parameters needed to retrieve the login form of the specified identity provider and its STS.
        /// </summary>
        /// <param name="realm">The realm name.</param>
        /// <param name="identityProviderName">The identity provider name.</param>
        /// <param name="stsAlias">The STS alias.</param>
        /// <returns>The SAML request parameters.</returns>
        public override SamlRequestParameters GetSamlRequestParameters(string realm, string identityProviderName, string stsAlias)
        {
            try
            {
                using (Server server = Server.Connect(IdentityProvider, UseSsl, UseAltService))
                {
                    // A null or empty realm selects the server's default database.
                    var db = string.IsNullOrEmpty(realm) ? server.GetDefaultDatabase() : server.GetDatabaseByRealmName(realm);
                    var requestParams = db.GetSamlRequestParameters(identityProviderName, stsAlias);
                    // Copied field by field into this library's own SamlRequestParameters.
                    return new SamlRequestParameters()
                    {
                        Endpoint = requestParams.SamlEndpoint,
                        EndpointBindingType = requestParams.SamlEndpointBindingType,
                        SamlRequest = requestParams.SamlRequest
                    };
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Gets a session key from a security token string.
        /// </summary>
        /// <param name="securityTokenString">The serialized security assertion.</param>
        /// <returns>A session key.</returns>
        public override string GetSessionKey(string securityTokenString)
        {
            try
            {
                using (Server server = Server.Connect(IdentityProvider, UseSsl, UseAltService))
                {
                    // Resolved against the configured identity provider, not a server named in the
                    // token.
                    return SessionTokenFactory.GetSessionToken(server, securityTokenString);
                }
            }
            catch (LMOException ex)
            {
                throw ConvertLmoException(ex);
            }
        }

        /// <summary>
        /// Given a dictionary of parameters, builds a SessionTokenParameters object used for logging in.
        /// </summary>
        /// <param name="loginParameters">The dictionary of login parameters to pass to the identity provider.</param>
        /// <see cref="LFDSLoginParameters"/>
        /// <returns>The built SessionTokenParameters object.</returns>
        private SessionTokenParameters BuildSessionTokenParameters(Dictionary<string, string> loginParameters)
        {
            SessionTokenParameters sessionTokenParameters = new SessionTokenParameters();
            sessionTokenParameters.IdentityProvider = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.IdentityProvider);
            sessionTokenParameters.MACAddress = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.MACAddress);
            // Every login path requests a renewable token, in line with SupportsRenew returning
            // true.
            sessionTokenParameters.MakeTokenRenewable = true;
            // A MAC address is sent when supplied but is not required.
            sessionTokenParameters.NeedMacAddress = false;
            sessionTokenParameters.Organization = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Organization);
            sessionTokenParameters.OpCode = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.OpCode);
            sessionTokenParameters.MfaCode = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.MfaCode);

            string username = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Username);
            // Username and password are set only together. An empty username leaves both unset. A
            // username without a password sends an empty string rather than null.
            if (string.IsNullOrEmpty(username) == false)
            {
                sessionTokenParameters.Username = username;
                sessionTokenParameters.Password = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.Password) ?? string.Empty;
            }

            // Only public-computer logins set PublicComputerRenewalInactivityTimeout; all others
            // keep the SessionTokenParameters default.
            if (ParameterBagHelper.GetBoolParameter(loginParameters, LFDSLoginParameters.IsPublicComputer))
            {
                sessionTokenParameters.RenewalInactivityTimeout = PublicComputerRenewalInactivityTimeout;
            }

            sessionTokenParameters.RelayState = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.RelayState);
            sessionTokenParameters.FederationSamlResponse = ParameterBagHelper.GetParameter(loginParameters, LFDSLoginParameters.FederationSamlResponse);

            return sessionTokenParameters;
        }

        // Certain error codes are specific to the request and are handled specially.
        private Exception ConvertLmoException(LMOException ex)
        {
            // Password expired and user not found are thrown here as specific exceptions. The
            // listed credential and account codes return the original exception for the caller to
            // throw. Every other code is thrown wrapped in UnknownIdentityProviderErrorException.
            switch ((LMErrorCodes)ex.ErrorCode)
            {
                case LMErrorCodes.ErrPasswordExpired:
                    throw new PasswordExpiredException();
                case LMErrorCodes.ErrUserNotFound:
                    throw new UserNotFoundException();
                case LMErrorCodes.ErrInvalidUsernamePassword:
                case LMErrorCodes.ErrUserNotEnabled:
                case LMErrorCodes.ErrAccountLocked:
                case LMErrorCodes.ErrMissingUpnAttribute:
                case LMErrorCodes.ErrMissingNameIdentifier:
                case LMErrorCodes.ErrInvalidMfaCode:
                case LMErrorCodes.ErrUntrustedDomainLogin:
                    return ex;
                default:
                    throw new UnknownIdentityProviderErrorException(ex);
            }
        }

        /// <summary>
        /// Repopulates the RSA keys cached.
        /// </summary>
        /// <seealso cref="GetTokenSigningKey"/>
        public void RefreshTokenSigningKeyCache()
        {
            // Refreshes only keys that are already cached and never adds one. A
            // ConcurrentDictionary can be enumerated while its entries are assigned below.
            foreach (var serverKVP in m_SigningKeyCache)
            {
                foreach (var realmKVP in serverKVP.Value)
                {
                    foreach (var signingModeKVP in realmKVP.Value)
                    {
                        try
                        {
                            // One connection is opened per cached signing mode, so a server with
                            // two realms and two modes each is contacted four times.
                            using (Server server = Server.Connect(serverKVP.Key, UseSsl, UseAltService))
                            {
                                byte[] encodedTokenSigningKey = SessionTokenFactory.GetEncodedTokenSigningKey(server, realmKVP.Key, signingModeKVP.Key);
                                System.Security.Cryptography.RSACryptoServiceProvider rsaKey = new System.Security.Cryptography.RSACryptoServiceProvider();
                                // ImportCspBlob expects a key in the CryptoAPI blob format.
                                rsaKey.ImportCspBlob(encodedTokenSigningKey);
                                // Replaced in place. A caller already holding the previous RSA
                                // object keeps using it.
                                m_SigningKeyCache[serverKVP.Key][realmKVP.Key][signingModeKVP.Key] = rsaKey;
                            }
                        }
                        catch (LMOException)
                        {
                            // If the server which the SigningKeyCache is associated with is no longer available we will ignore the exception
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the RSA key associated with the given server, realm, and signing mode.
        /// </summary>
        /// <param name="server">The server part of the key.</param>
        /// <param name="realm">The realm part of the key.</param>
        /// <param name="signingMode">The signing mode of the key.</param>
        /// <param name="tokenUseSsl">If this token's lsUseSsl claim is set to ssl.</param>
        /// <returns>The key associated with the given server and realm.</returns>
        /// <remarks>
        /// This result from this function is cached.  The cache itself is never invalidated.  In a scenario where the signing 
        /// keys are changed, you may call RefreshTokenSigningKeyCache() to refresh the cache.  The recommended logic for this 
        /// method is first try to validate against the cache, if validation fails, call RefreshTokenSigningKeyCache() then 
        /// get this result again and try to revalidate the key.  This logic guarantees that your cache will be only one
        /// request behind in the change-signing-key scenario.
        /// </remarks>
        /// <seealso cref="RefreshTokenSigningKeyCache"/>
        public System.Security.Cryptography.RSA GetTokenSigningKey(string server, string realm, TokenSigningMode signingMode, bool tokenUseSsl = false)
        {
            // Missing levels are created on the first lookup. A failed fetch therefore leaves
            // empty server and realm entries, which RefreshTokenSigningKeyCache passes over
            // because they hold no modes.
            if (!m_SigningKeyCache.ContainsKey(server))
                m_SigningKeyCache[server] = new ConcurrentDictionary<string, ConcurrentDictionary<TokenSigningMode, System.Security.Cryptography.RSA>>(StringComparer.OrdinalIgnoreCase);
            if (!m_SigningKeyCache[server].ContainsKey(realm))
                m_SigningKeyCache[server][realm] = new ConcurrentDictionary<TokenSigningMode, System.Security.Cryptography.RSA>();
            if (!m_SigningKeyCache[server][realm].ContainsKey(signingMode))
            {
                try
                {
                    // Connects with the SSL flag taken from the token, which defaults to false,
                    // rather than with UseSsl.
                    using (Server lfdsServer = Server.Connect(server, tokenUseSsl, UseAltService))
                    {
                        byte[] encodedTokenSigningKey = SessionTokenFactory.GetEncodedTokenSigningKey(lfdsServer, realm, signingMode);
                        System.Security.Cryptography.RSACryptoServiceProvider rsaKey = new System.Security.Cryptography.RSACryptoServiceProvider();
                        rsaKey.ImportCspBlob(encodedTokenSigningKey);
                        m_SigningKeyCache[server][realm][signingMode] = rsaKey;
                    }
                }
                catch (LMOException ex)
                {
                    // Nothing is cached on failure, so the next call fetches again.
                    throw ConvertLmoException(ex);
                }
            }
            return m_SigningKeyCache[server][realm][signingMode];
        }
    }
}
