using System;
using System.Collections.Generic;
using System.Text;
using Obnevio.LicenseManager.LMO.LicenseManagerService;
using System.Xml;
using System.Net;
using System.IO;
using System.Net.NetworkInformation;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Factory for creating license manager session tokens.
    /// </summary>
    public class SessionTokenFactory
    {
        #region namespace constants
        /// <summary>
        /// WS-Trust namespace
        /// </summary>
        public const string nsWSTrust = "http://docs.oasis-open.org/ws-sx/ws-trust/200512";

        /// <summary>
        /// Obnevio STS namespace
        /// </summary>
        public const string nsLFSts = "http://obnevio.com/namespaces/sts";
        #endregion
        #region utils
        public static IRegistryHelper registryHelper = new RegistryHelper();
        
        /// <summary>
        /// Static initializers run in textual order, so these two must stay above
        /// issueTokenDelegator. Reassigning either field later does not change the delegator
        /// already built from the original instances.
        /// </summary>
        public static IIssueTokenGenerator issueTokenGenerator = new IssueTokenGenerator();

        // Login flows are delegated to an issueTokenDelegator which either directs the login flows to the LicenseManager application
        // or the AuthenticationAPI application.
        public static IssueTokenDelegator issueTokenDelegator = new IssueTokenDelegator(issueTokenGenerator, registryHelper);

        public class IssueTokenArgs
        {
            public string NegoToken { get; set; }
            public string XMLBody { get; set; }
        }
        #endregion // utils

        #region security token factory
        /// <summary>
        /// Generate a security token from a request security token string.
        /// </summary>
        /// <param name="database">Database to login to.</param>
        /// <param name="xmlRST">Request security token string.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData" /> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData Login2(Database database, string xmlRST, Dictionary<string, object> paramBag = null)
        {
            try
            {
                // The parameter bag is handed to the delegator as given, and null is accepted
                // here.
                string serializedADFSAssertion = issueTokenDelegator.IssueToken(database, xmlRST, paramBag);

                SessionToken secToken = new SessionToken();
                secToken.SerializedToken = GetSerializedAssertionFromRSTR(serializedADFSAssertion);
                secToken.Token = GetLMSSessionToken(database.Server, secToken.SerializedToken);

                // The session is stored and registered only after both the assertion and the
                // session token are obtained. A failure earlier leaves database.SessionToken
                // unchanged.
                database.SessionToken = secToken;
                SessionManager.AddSession(database);

                // Success returns the serialized assertion, not the session token string, which
                // stays on database.SessionToken.
                return new SecurityTokenData(TokenType.SecurityToken, secToken.SerializedToken);
            }
            catch (Exception ex)
            {
                // Conversion runs first so the code and data checks below see the library
                // exception type. Anything that does not convert to LMOException, or matches
                // neither branch, is rethrown as converted.
                Exception converted = Utils.ConvertLMException(ex);
                LMOException lmoEx = converted as LMOException;
                if (lmoEx != null)
                {
                    // Error 33 yields a password reset token only when the exception data carries
                    // the password-expired entry. Without that entry, the converted exception is
                    // rethrown like any other code.
                    if (lmoEx.ErrorCode == 33)
                    {
                        if (lmoEx.Data.Contains(kPasswordExpiredTokenKey))
                        {
                            return new SecurityTokenData(TokenType.PasswordResetToken, (string)lmoEx.Data[kPasswordExpiredTokenKey]);
                        }
                    }
                    else if (lmoEx.ErrorCode == 114 && lmoEx.Data.Contains(kMfaTokenKey))
                    {
                        // LM_ERROR_MFA_CODE_REQUIRED(114)
                        return new SecurityTokenData(TokenType.ContinuationToken, (string)lmoEx.Data[kMfaTokenKey]);
                    }
                }

                throw converted;
            }
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginWindows2(Database database)
        {
            // Defaults to the flow without the AuthenticationAPI, as do the other overloads
            // without the flag.
            return LoginWindows2(database, false);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginWindows2(Database database, bool useAuthAPIIssueToken)
        {
            // No credentials are set. The request carries the realm, the default flags and, when
            // the defaults ask for it, the interface address list.
            SessionTokenParameters param = new SessionTokenParameters();
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            // The flag travels in the bag under this exact key, and the bag reaches the delegator
            // unchanged.
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            return Login2(database, GenerateRstString(database, param), paramBag);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginDevice2(Database database)
        {
            return LoginDevice2(database, false);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginDevice2(Database database, bool useAuthAPIIssueToken)
        {
            // Built exactly like the Windows login, so the request text is the same for both.
            SessionTokenParameters param = new SessionTokenParameters();
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            return Login2(database, GenerateRstString(database, param), paramBag);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="organization">The Obnevio Server name to authenticate the user. If <see langword="null"/> or empty, the Obnevio identity provider will not be utilized.</param>
        /// <param name="username">The username to authenticate.</param>
        /// <param name="password">The user's password.</param>
        /// <param name="mfaCode">The MFA code to use to authenticate.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginObnevio2(Database database, string organization, string username, string password, string mfaCode)
        {
            return LoginObnevio2(database, organization, username, password, false, mfaCode);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="organization">The Obnevio Server name to authenticate the user. If <see langword="null"/> or empty, the Obnevio identity provider will not be utilized.</param>
        /// <param name="username">The username to authenticate.</param>
        /// <param name="password">The user's password.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <param name="mfaCode">The MFA code to use to authenticate.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginObnevio2(Database database,
                                               string organization,
                                               string username,
                                               string password,
                                               bool useAuthAPIIssueToken,
                                               string mfaCode)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            param.Organization = organization;
            param.Password = password;
            param.Username = username;
            param.MfaCode = mfaCode;
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            return Login2(database, GenerateRstString(database, param), paramBag);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="identityProvider">The name of the identity provider. If <see langword="null"/> or empty, the Repository identity provider will not be utilized.</param>
        /// <param name="repository">The repository to authenticate the user to.</param>
        /// <param name="username">The username to authenticate.</param>
        /// <param name="password">The user's password.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginRepository2(Database database,
                                               string identityProvider,
                                               string repository,
                                               string username,
                                               string password)
        {
            return LoginRepository2(database, identityProvider, repository, username, password, false);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="identityProvider">The name of the identity provider. If <see langword="null"/> or empty, the Repository identity provider will not be utilized.</param>
        /// <param name="repository">The repository to authenticate the user to.</param>
        /// <param name="username">The username to authenticate.</param>
        /// <param name="password">The user's password.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginRepository2(Database database,
                                               string identityProvider,
                                               string repository,
                                               string username,
                                               string password,
                                               bool useAuthAPIIssueToken)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            param.IdentityProvider = identityProvider;
            param.Username = username;
            param.Password = password;

            // The repository name travels as an IdentityProviderParameters entry, which places it
            // outside ObnevioContext in the request.
            param.IdentityProviderParameters = new Dictionary<string, string>();
            param.IdentityProviderParameters["Repository"] = repository;
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            return Login2(database, GenerateRstString(database, param), paramBag);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="identityProvider">The name of the identity provider. If <see langword="null"/> or empty, the LDAP identity provider will not be utilized.</param>
        /// <param name="username">The username to authenticate.</param>
        /// <param name="password">The user's password.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginLDAP2(Database database,
                                               string identityProvider,
                                               string username,
                                               string password)
        {
            return LoginLDAP2(database, identityProvider, username, password, false);
        }

        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="identityProvider">The name of the identity provider. If <see langword="null"/> or empty, the LDAP identity provider will not be utilized.</param>
        /// <param name="username">The username to authenticate.</param>
        /// <param name="password">The user's password.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData LoginLDAP2(Database database,
                                               string identityProvider,
                                               string username,
                                               string password,
                                               bool useAuthAPIIssueToken)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            param.IdentityProvider = identityProvider;
            param.Password = password;
            param.Username = username;
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            return Login2(database, GenerateRstString(database, param), paramBag);
        }

        /// <summary>
        /// Creates a session token from a <see cref="Obnevio.LicenseManager.LMO.SessionTokenParameters">SessionTokenParameters</see> object.
        /// </summary>
        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="parameters">Provides several configurations on how the session token should be created.</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData Login2(Database database, SessionTokenParameters parameters)
        {
            return Login2(database, parameters, false);
        }

        /// <summary>
        /// Creates a session token from a <see cref="Obnevio.LicenseManager.LMO.SessionTokenParameters">SessionTokenParameters</see> object.
        /// </summary>
        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="parameters">Provides several configurations on how the session token should be created.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <returns>A <see cref="Obnevio.LicenseManager.LMO.SessionTokenFactory.SecurityTokenData">SecurityTokenData</see> object, which represents a response from the license manager.</returns>
        public static SecurityTokenData Login2(Database database, SessionTokenParameters parameters, bool useAuthAPIIssueToken)
        {
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            // The SourceIP entry is always added, even when null. The credential-specific
            // overloads leave it out, so their renew and cancel calls send no forwarding header
            // unless a bag is supplied.
            paramBag.Add(TokenParameterNames.SourceIP, parameters.SourceIP);
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);

            return Login2(database, GenerateRstString(database, parameters), paramBag);
        }

        private class GetTokenSigningKeyExArgs
        {
            public int Mode { get; set; }

            public string RealmName { get; set; }
        }

        /// <summary>
        /// Gets the most recent encoded token signing key for a realm encrypted by the server's private key.
        /// </summary>
        /// <param name="server">Server name.</param>
        /// <param name="realmName">Name of the realm.</param>
        /// <param name="mode">Type of signing keys to retrieve.</param>
        /// <returns>Encoded current token signing key encrypted by the server's private key.</returns>
        public static byte[] GetEncodedTokenSigningKey(Server server, string realmName, TokenSigningMode mode)
        {
            try
            {
                // The mode is sent as its integer value, so the enum numbering must stay aligned
                // with the server.
                GetTokenSigningKeyExArgs args = new GetTokenSigningKeyExArgs() { Mode = (int)mode, RealmName = realmName };

                UriBuilder uri = WebUtils.GetUriBuilder(server);
                uri.Path = "/lflicmgr/sts/getTokenSigningKeyEx";
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, args))
                {
                    return WebUtils.DeserializeFromStream<byte[]>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }
        #endregion //security token factory

        #region version 1 apis
        /// <summary>
        /// Exceptions pass through unconverted, and each caller decides whether to convert them.
        /// </summary>
        internal static LicenseManagerService.SessionToken GetLMSSessionToken(Server server, string serializedAssertion)
        {
            UriBuilder uri = WebUtils.GetUriBuilder(server);
            uri.Path = "/lflicmgr/licensemanager/getSessionToken";
            using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, serializedAssertion))
            {
                return WebUtils.DeserializeFromStream<LicenseManagerService.SessionToken>(response.GetResponseStream());
            }
        }

        /// <summary>
        /// Converts a serialized assertion to a session token.
        /// </summary>
        /// <param name="server">The server</param>
        /// <param name="serializedAssertion">A serialized successfully validated assertion.</param>
        /// <returns>A valid session token.</returns>
        public static string GetSessionToken(Server server, string serializedAssertion)
        {
            try
            {
                LicenseManagerService.SessionToken session = GetLMSSessionToken(server, serializedAssertion);
                // Only the token string is returned; the rest of the service object is dropped.
                return session.Token;
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets a security token string that can be passed to a Obnevio license management web API
        /// that services requests from non-Obnevio clients.
        /// </summary>
        /// <param name="server">The server</param>
        /// <param name="sessionToken">The valid session token</param>
        /// <returns>String that can be passed to a web API service.</returns>
        public static string GetSecurityToken(Server server, string sessionToken)
        {
            try
            {
                UriBuilder uri = WebUtils.GetUriBuilder(server);
                uri.Path = "/lflicmgr/licensemanager/getSecurityTokenString";
                using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, sessionToken))
                {
                    return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        // MFA continuation tokens would be returned as part of the generic faults, so
        // the exception contains extended data that may contain this token.
        private const string kMfaTokenKey = "MfaSetupToken";
        private const string kPasswordExpiredTokenKey = "PasswordExpiredToken";

        /// <summary>
        /// Log in with a session token using the local Windows user.
        /// </summary>
        /// <param name="database">The database to login to.</param>
        public static void LoginWindows(Database database)
        {
            LoginWindows(database, false);
        }

        public static void LoginWindows(Database database, bool useAuthAPIIssueToken)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            Login(database, GenerateRstString(database, param), paramBag);
        }

        /// <summary>
        /// Log in with a session token using the local machine as a device.
        /// </summary>
        /// <param name="database">The database to login to.</param>
        public static void LoginDevice(Database database)
        {
            LoginDevice(database, false);
        }

        public static void LoginDevice(Database database, bool useAuthAPIIssueToken)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            Login(database, GenerateRstString(database, param), paramBag);
        }

        /// <summary>
        /// Log unto the license manager with a user's Obnevio credentials.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="organization">The name of the Obnevio server corresponding that contains
        /// the user used for authentication.</param>
        /// <param name="username">The name of the user used for authentication.</param>
        /// <param name="password">The password of the user used for authentication.</param>
        /// <param name="mfaCode">The MFA code to use to authenticate.</param>
        public static void LoginObnevio(Database database,
                                               string organization,
                                               string username,
                                               string password,
                                               string mfaCode)
        {
            LoginObnevio(database, organization, username, password, false, mfaCode);
        }

        /// <summary>
        /// Log unto the license manager with a user's Obnevio credentials.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="organization">The name of the Obnevio server corresponding that contains
        /// the user used for authentication.</param>
        /// <param name="username">The name of the user used for authentication.</param>
        /// <param name="password">The password of the user used for authentication.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        /// <param name="mfaCode">The MFA code to use to authenticate.</param>
        public static void LoginObnevio(Database database,
                                               string organization,
                                               string username,
                                               string password,
                                               bool useAuthAPIIssueToken,
                                               string mfaCode)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            param.Organization = organization;
            param.Password = password;
            param.Username = username;
            param.MfaCode = mfaCode;
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            Login(database, GenerateRstString(database, param), paramBag);
        }


        /// <summary>
        /// Log unto the license manager with a user's repository credentials.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="identityProvider">The name of the repository identity provider to use to authenticate.</param>
        /// <param name="repository">The name of the repository corresponding that contains
        /// the user used for authentication.</param>
        /// <param name="username">The name of the user used for authentication.</param>
        /// <param name="password">The password of the user used for authentication.</param>
        public static void LoginRepository(Database database,
                                               string identityProvider,
                                               string repository,
                                               string username,
                                               string password)
        {
            LoginRepository(database, identityProvider, repository, username, password, false);
        }

        /// <summary>
        /// Log unto the license manager with a user's repository credentials.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="identityProvider">The name of the repository identity provider to use to authenticate.</param>
        /// <param name="repository">The name of the repository corresponding that contains
        /// the user used for authentication.</param>
        /// <param name="username">The name of the user used for authentication.</param>
        /// <param name="password">The password of the user used for authentication.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        public static void LoginRepository(Database database,
                                               string identityProvider,
                                               string repository,
                                               string username,
                                               string password,
                                               bool useAuthAPIIssueToken)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            param.IdentityProvider = identityProvider;
            param.Username = username;
            param.Password = password;

            param.IdentityProviderParameters = new Dictionary<string, string>();
            param.IdentityProviderParameters["Repository"] = repository;
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            Login(database, GenerateRstString(database, param), paramBag);
        }

        /// <summary>
        /// Log unto the license manager with an LDAP provider user's credentials.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="identityProvider">The name of the LDAP identity provider.</param>
        /// <param name="username">The name of the user used for authentication.
        /// If the LDAP authentication provider is a simple bind, then the user name must be a
        /// fully qualified distinguished name (DN). Otherwise, the user name may be user
        /// principal name (UPN), security account manager name (SAM account name),
        /// or an eDirectory user name.</param>
        /// <param name="password">The password of the user used for authentication.</param>
        public static void LoginLDAP(Database database,
                                               string identityProvider,
                                               string username,
                                               string password)
        {
            LoginLDAP(database, identityProvider, username, password, false);
        }

        /// <summary>
        /// Log unto the license manager with an LDAP provider user's credentials.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="identityProvider">The name of the LDAP identity provider.</param>
        /// <param name="username">The name of the user used for authentication.
        /// If the LDAP authentication provider is a simple bind, then the user name must be a
        /// fully qualified distinguished name (DN). Otherwise, the user name may be user
        /// principal name (UPN), security account manager name (SAM account name),
        /// or an eDirectory user name.</param>
        /// <param name="password">The password of the user used for authentication.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        public static void LoginLDAP(Database database,
                                               string identityProvider,
                                               string username,
                                               string password,
                                               bool useAuthAPIIssueToken)
        {
            SessionTokenParameters param = new SessionTokenParameters();
            param.IdentityProvider = identityProvider;
            param.Password = password;
            param.Username = username;
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);
            Login(database, GenerateRstString(database, param), paramBag);
        }

        /// <summary>
        /// Log unto the license manager by supplying a SAML assertion.
        /// </summary>
        /// <param name="database">The database to log onto.</param>
        /// <param name="assertion">All received assertions must be validated to ensure that they are
        /// from a trusted authority, unchanged, and valid for their intended use.</param>
        public static void LoginSamlAssertion(Database database, string assertion)
        {
            // Unlike Login, this does not register the session with SessionManager and does not
            // convert exceptions. The assertion is sent as given, without extraction from a
            // response.
            SessionToken secToken = new SessionToken();

            secToken.SerializedToken = assertion;
            secToken.Token = GetLMSSessionToken(database.Server, secToken.SerializedToken);

            database.SessionToken = secToken;
        }

        /// <summary>
        /// Creates a session token from a <see cref="Obnevio.LicenseManager.LMO.SessionTokenParameters">SessionTokenParameters</see> object.
        /// </summary>
        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="parameters">Provides several configurations on how the session token should be created.</param>
        public static void Login(Database database, SessionTokenParameters parameters)
        {
            Login(database, parameters, false);
        }

        /// <summary>
        /// Creates a session token from a <see cref="Obnevio.LicenseManager.LMO.SessionTokenParameters">SessionTokenParameters</see> object.
        /// </summary>
        /// <param name="database">The <see cref="Obnevio.LicenseManager.LMO.Database">Database</see> object for the license manager database to access.</param>
        /// <param name="parameters">Provides several configurations on how the session token should be created.</param>
        /// <param name="useAuthAPIIssueToken">If true, login flows will utilize the AuthenticationAPI</param>
        public static void Login(Database database, SessionTokenParameters parameters, bool useAuthAPIIssueToken)
        {
            Dictionary<string, object> paramBag = new Dictionary<string, object>();
            // As in Login2, SourceIP is always present in the bag, possibly with a null value.
            paramBag.Add(TokenParameterNames.SourceIP, parameters.SourceIP);
            paramBag.Add("UseAuthAPIIssueToken", useAuthAPIIssueToken);

            Login(database, GenerateRstString(database, parameters), paramBag);
        }

        public static bool ContainsNode(string xml, string xpath, string ns)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed XML throws here. The prefix lfsts is bound to ns, so the xpath must use
            // that prefix for namespaced nodes.
            doc.LoadXml(xml);
            XmlNamespaceManager nsmanager = new XmlNamespaceManager(doc.NameTable);
            nsmanager.AddNamespace("lfsts", ns);

            return doc.SelectSingleNode(xpath, nsmanager) != null;
        }

        /// <summary>
        /// Log in using the supplied RequestSecurityToken XML.
        /// </summary>
        /// <param name="database">The database object.</param>
        /// <param name="xmlRST">The request security token XML</param>
        public static void Login(Database database, string xmlRST, Dictionary<string, object> paramBag = null)
        {
            // Unlike Login2, every failure is rethrown. MFA-required and password-expired
            // responses surface here as exceptions rather than as continuation tokens.
            try
            {
                string serializedADFSAssertion = issueTokenDelegator.IssueToken(database, xmlRST, paramBag);

                SessionToken secToken = new SessionToken();
                secToken.SerializedToken = GetSerializedAssertionFromRSTR(serializedADFSAssertion);
                secToken.Token = GetLMSSessionToken(database.Server, secToken.SerializedToken);

                database.SessionToken = secToken;
                SessionManager.AddSession(database);
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Returns null for a null bag, a missing key, or a key whose value is null. Callers cannot
        /// tell these cases apart.
        /// </summary>
        public static object TryGetParameter(Dictionary<string, object> bag, string key)
        {
            if (bag == null || !bag.ContainsKey(key))
            {
                return null;
            }
            return bag[key];
        }

        /// <summary>
        /// Renew a session token given a request security token response string.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="rSTR">Request security token response string.</param>
        public static SessionToken Renew(Database database, string rSTR, Dictionary<string, object> paramBag = null)
        {
            // rSTR must be a full response collection, since the assertion is extracted from it
            // first. A bare assertion belongs in RenewAssertion instead.
            string serializedAssertion = GetSerializedAssertionFromRSTR(rSTR);

            SessionToken sessionToken = new SessionToken();
            sessionToken.SerializedToken = serializedAssertion;

            // The inner Renew already stores its result on database.SessionToken; this assignment
            // stores the same returned object again.
            database.SessionToken = Renew(database, sessionToken, paramBag);
            return database.SessionToken;
        }

        /// <summary>
        /// Renew a session token given a serialized assertion.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="serializedAssertion">Serialized assertion.</param>
        public static SessionToken RenewAssertion(Database database, string serializedAssertion,
            Dictionary<string, object> paramBag = null)
        {
            SessionToken sessionToken = new SessionToken();
            sessionToken.SerializedToken = serializedAssertion;

            database.SessionToken = Renew(database, sessionToken, paramBag);
            return database.SessionToken;
        }

        /// <summary>
        /// Renews a specified session token to last longer continuing from the current time. The new session token will be returned.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="token">Session token to renew.</param>
        public static SessionToken Renew(Database database, SessionToken token,
            Dictionary<string, object> paramBag = null)
        {
            try
            {
                // construct the xml for the rst
                XmlDocument rstDoc = new XmlDocument();
                // The declaration names utf-16 because OuterXml is sent as a .NET string.
                XmlNode xmlDecl = rstDoc.CreateXmlDeclaration("1.0", "utf-16", null);
                rstDoc.AppendChild(xmlDecl);

                // //trust:RequestSecurityToken
                //    - //trust:RequestType: http://docs.oasis-open.org/ws-sx/ws-trust/200512/Renew
                //    - //trust:TokenType: http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0
                //    - //trust:RenewTarget/wsse:SecurityTokenReference/Assertion
                //

                XmlElement securityToken = rstDoc.CreateElement("trust", "RequestSecurityToken", nsWSTrust);
                rstDoc.AppendChild(securityToken);

                XmlElement requestType = rstDoc.CreateElement("trust", "RequestType", nsWSTrust);
                requestType.InnerText = "http://docs.oasis-open.org/ws-sx/ws-trust/200512/Renew";
                securityToken.AppendChild(requestType);

                XmlElement tokenType = rstDoc.CreateElement("trust", "TokenType", nsWSTrust);
                tokenType.InnerText = "http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0";
                securityToken.AppendChild(tokenType);

                XmlDocumentFragment assertionFrag = rstDoc.CreateDocumentFragment();
                // The serialized token is parsed as a fragment inside this document. It must be
                // well-formed XML, and any prefixes it uses must be declared within it.
                assertionFrag.InnerXml = token.SerializedToken;
                XmlElement renewTarget = rstDoc.CreateElement("trust", "RenewTarget", nsWSTrust);
                renewTarget.AppendChild(assertionFrag);
                securityToken.AppendChild(renewTarget);

                // A missing or non-string SourceIP becomes null, and then no forwarding header is
                // sent.
                string sourceIP = TryGetParameter(paramBag, TokenParameterNames.SourceIP) as string;
                string rSTR = HttpRenewToken(database.Server, rstDoc.OuterXml, sourceIP);

                // The old token is captured before it is replaced so the session manager can match
                // the previous session to the renewed one. If any step up to the assignment below
                // throws, database.SessionToken keeps its old value.
                SessionToken oldSessionToken = database.SessionToken;
                SessionToken newSessionToken = new SessionToken();

                newSessionToken.SerializedToken = SessionTokenFactory.GetSerializedAssertionFromRSTR(rSTR);
                newSessionToken.Token = GetLMSSessionToken(database.Server, newSessionToken.SerializedToken);

                database.SessionToken = newSessionToken;

                // By this point database.SessionToken already holds the new token. The session
                // manager sees the new token on the database and the old one as the argument.
                SessionManager.RenewSession(oldSessionToken, database);

                return database.SessionToken;
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        private static string HttpRenewToken(Server server, string xmlBody, string sourceIP)
        {
            // renewToken
            UriBuilder uri = WebUtils.GetUriBuilder(server);
            uri.Path = "/lflicmgr/sts/renewToken";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The forwarding header is sent only for a non-empty address.
            if (!string.IsNullOrEmpty(sourceIP))
            {
                headers["X-Forwarded-For"] = sourceIP;
            }

            using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, xmlBody, headers))
            {
                return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
            }
        }

        /// <summary>
        /// Cancels the specified session token. The token will be invalidated server-side, any
        /// related renewal RSTR will also be invalidated.
        /// </summary>
        /// <param name="server">Server</param>
        /// <param name="serializedAssertion">Serialized assertion.</param>
        public static void CancelToken(Server server, string serializedAssertion,
            Dictionary<string, object> paramBag = null)
        {
            try
            {
                // construct the xml for the rst
                // append stsns2:ObnevioContext/stsns2:RealmName
                //
                // //trust:RequestSecurityToken
                //    - //trust:RequestType: http://docs.oasis-open.org/ws-sx/ws-trust/200512/Cancel
                //    - //trust:CancelTarget/wsse:SecurityTokenReference/Assertion
                //

                XmlDocument rstDoc = new XmlDocument();
                XmlNode xmlDecl = rstDoc.CreateXmlDeclaration("1.0", "utf-16", null);
                rstDoc.AppendChild(xmlDecl);

                XmlElement securityToken = rstDoc.CreateElement("trust", "RequestSecurityToken", nsWSTrust);
                rstDoc.AppendChild(securityToken);

                // Add context
                XmlDocument assertionDoc = new XmlDocument();
                // The realm lookup parses the whole string passed in, before any stripping. It
                // must load as one well-formed XML document, or the method fails before any
                // request is sent.
                assertionDoc.LoadXml(serializedAssertion);

                // get realm name
                XmlNamespaceManager nsmanager = new XmlNamespaceManager(assertionDoc.NameTable);
                nsmanager.AddNamespace("a", "urn:oasis:names:tc:SAML:2.0:assertion");
                // This matches the first Issuer anywhere in the document, not only a direct child
                // of the assertion root.
                XmlNode issuerNode = assertionDoc.SelectSingleNode("//a:Issuer", nsmanager);
                if (issuerNode != null)
                {
                    XmlElement issuer = (XmlElement)issuerNode;
                    // The realm element is added only for this issuer format. For any other
                    // issuer, or none, the request goes out without ObnevioContext.
                    if (issuer.HasAttribute("Format") &&
                        issuer.Attributes["Format"].Value == "urn:obnevio:names:tc:SAML:2.0:nameid-format:GarmevioLicenseServerAndRealm")
                    {
                        // The issuer text is split on semicolons and the second segment is taken
                        // as the realm, so "a;b;c" gives "b". Issuer text with no semicolon makes
                        // the index throw, and the catch below converts that failure.
                        string realmName = issuer.InnerText.Split(';')[1];

                        // The context is appended before RequestType, so when present it is the
                        // first child of the request.
                        XmlElement context = rstDoc.CreateElement("lfsts", "ObnevioContext", SessionTokenFactory.nsLFSts);
                        XmlElement realm = rstDoc.CreateElement("lfsts", "RealmName", SessionTokenFactory.nsLFSts);
                        realm.InnerText = realmName;
                        context.AppendChild(realm);
                        securityToken.AppendChild(context);
                    }
                }

                // Add request type
                XmlElement requestType = rstDoc.CreateElement("trust", "RequestType", nsWSTrust);
                requestType.InnerText = "http://docs.oasis-open.org/ws-sx/ws-trust/200512/Cancel";
                securityToken.AppendChild(requestType);

                // Add the token
                int assertionElement = serializedAssertion.IndexOf("<Assertion ");
                string xmlToSerialize = assertionElement == -1
                    ? serializedAssertion
                    : serializedAssertion.Substring(assertionElement); // strip MFA context token
                XmlDocumentFragment assertionFrag = rstDoc.CreateDocumentFragment();
                assertionFrag.InnerXml = xmlToSerialize;

                XmlElement cancelTarget = rstDoc.CreateElement("trust", "CancelTarget", nsWSTrust);
                cancelTarget.AppendChild(assertionFrag);
                securityToken.AppendChild(cancelTarget);

                string sourceIP = TryGetParameter(paramBag, TokenParameterNames.SourceIP) as string;
                string cancelRstr = HttpCancelToken(server, rstDoc.OuterXml, sourceIP);

                // The local session is removed before the reply is checked. It is gone even when
                // the reply lacks RequestedTokenCancelled and this method then throws. The key is
                // the stripped assertion, not the string passed in.
                SessionManager.RemoveSession(xmlToSerialize);

                // check reply
                XmlDocument replyDoc = new XmlDocument();
                replyDoc.LoadXml(cancelRstr);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(replyDoc.NameTable);
                nsmgr.AddNamespace("wst", SessionTokenFactory.nsWSTrust);
                // Only the presence of RequestedTokenCancelled is checked; its contents are not
                // read.
                if (replyDoc.SelectSingleNode("//wst:RequestedTokenCancelled", nsmgr) == null)
                {
                    throw new LMOException("Invalid server response.");
                }
            }
            catch (Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        private static string HttpCancelToken(Server server, string xmlBody, string sourceIP)
        {
            // cancel token
            UriBuilder uri = WebUtils.GetUriBuilder(server);
            uri.Path = "/lflicmgr/sts/canceltoken";

            Dictionary<string, string> headers = new Dictionary<string, string>();
            // Same rule as renewal: the header is sent only for a non-empty address.
            if (!string.IsNullOrEmpty(sourceIP))
            {
                headers["X-Forwarded-For"] = sourceIP;
            }

            using (HttpWebResponse response = WebUtils.SendRequest("POST", uri.Uri, xmlBody, headers))
            {
                return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
            }
        }

        /// <summary>
        /// Extracts the assertion from an issue or renew response. The result is the inner XML of
        /// RequestedSecurityToken, so all child nodes inside it come back as one string.
        /// </summary>
        internal static string GetSerializedAssertionFromRSTR(string rSTRMessageBody)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(rSTRMessageBody);

            // find the root
            XmlNode rst = doc.FirstChild;
            // Each level checks only direct children and takes the first node whose namespace and
            // local name both match. The XML declaration, comments and whitespace are skipped this
            // way. A missing level at any depth gives the same plain Exception, which public
            // callers convert.
            while (rst != null && (rst.NamespaceURI != nsWSTrust || rst.LocalName != "RequestSecurityTokenResponseCollection"))
            {
                rst = rst.NextSibling;
            }
            if (rst == null)
            {
                throw new Exception("Invalid server response.");
            }

            // find the response
            XmlNode rstr = rst.FirstChild;
            while (rstr != null && (rstr.NamespaceURI != nsWSTrust || rstr.LocalName != "RequestSecurityTokenResponse"))
            {
                rstr = rstr.NextSibling;
            }
            if (rstr == null)
            {
                throw new Exception("Invalid server response.");
            }

            // now find the token
            XmlNode token = rstr.FirstChild;
            while (token != null && (token.NamespaceURI != nsWSTrust || token.LocalName != "RequestedSecurityToken"))
            {
                token = token.NextSibling;
            }
            if (token == null)
            {
                throw new Exception("Invalid server response.");
            }

            // now construct the assertion
            return token.InnerXml;
        }

        /// <summary>
        /// Builds a comma-separated list of the physical addresses of interfaces that are up. Each
        /// address is lowercase hex bytes joined by hyphens, so bytes 0A 1B become "0a-1b".
        /// Interfaces that are not up are skipped entirely.
        /// </summary>
        private static string GetHostIDs()
        {
            StringBuilder macAddresses = new StringBuilder();

            foreach (NetworkInterface nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    // The comma goes before every entry after the first, so the list has no
                    // trailing separator.
                    if (macAddresses.Length > 0)
                    {
                        macAddresses.Append(",");
                    }

                    byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                    for (int i = 0; i < mac.Length; i++)
                    {
                        if (i > 0)
                        {
                            macAddresses.Append("-");
                        }
                        macAddresses.Append(mac[i].ToString("x2"));
                    }
                }
            }

            return macAddresses.ToString();
        }

        /// <summary>
        /// Builds the WS-Trust Issue request. The realm always comes from the database, and every
        /// other field comes from parameters.
        /// </summary>
        public static string GenerateRstString(Database database, SessionTokenParameters parameters)
        {
            // The generated address list is stored back into the caller's parameters object. A
            // second call with the same object reuses it instead of querying the interfaces again.
            if (string.IsNullOrEmpty(parameters.MACAddress) && parameters.NeedMacAddress)
            {
                parameters.MACAddress = GetHostIDs();
            }

            StringBuilder sb = new StringBuilder();

            XmlWriterSettings settings = new XmlWriterSettings();
            // Output goes to a StringBuilder, so the text is UTF-16 and the declaration says
            // utf-16, the same as the renew and cancel documents built from OuterXml.
            settings.Encoding = UnicodeEncoding.Unicode;

            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                w.WriteStartElement("trust", "RequestSecurityToken", nsWSTrust);
                w.WriteStartElement("trust", "RequestType", nsWSTrust);
                w.WriteString("http://docs.oasis-open.org/ws-sx/ws-trust/200512/Issue");
                w.WriteEndElement();
                w.WriteStartElement("trust", "TokenType", nsWSTrust);
                w.WriteString("http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0");
                w.WriteEndElement();
                if (parameters.MakeTokenRenewable)
                {
                    w.WriteStartElement("trust", "Renewing", nsWSTrust);
                    w.WriteAttributeString("Allow", "true");
                    w.WriteAttributeString("OK", "true");
                    w.WriteEndElement();
                }
                w.WriteStartElement("lfsts", "ObnevioContext", nsLFSts);
                w.WriteStartElement("lfsts", "RealmName", nsLFSts);
                w.WriteString(database.RealmName);
                w.WriteEndElement();
                if (!string.IsNullOrEmpty(parameters.IdentityProvider))
                {
                    w.WriteStartElement("lfsts", "IdentityProvider", nsLFSts);
                    w.WriteString(parameters.IdentityProvider);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.MACAddress))
                {
                    w.WriteStartElement("lfsts", "MACAddress", nsLFSts);
                    w.WriteString(parameters.MACAddress);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.Organization))
                {
                    w.WriteStartElement("lfsts", "Organization", nsLFSts);
                    w.WriteString(parameters.Organization);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.Password))
                {
                    w.WriteStartElement("lfsts", "Password", nsLFSts);
                    w.WriteString(parameters.Password);
                    w.WriteEndElement();
                }
                // A zero or negative timeout is omitted rather than sent.
                if (parameters.RenewalInactivityTimeout > 0)
                {
                    w.WriteStartElement("lfsts", "RenewalInactivityTimeout", nsLFSts);
                    w.WriteString(parameters.RenewalInactivityTimeout.ToString());
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.Username))
                {
                    w.WriteStartElement("lfsts", "Username", nsLFSts);
                    w.WriteString(parameters.Username);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.OpCode))
                {
                    w.WriteStartElement("lfsts", "OpCode", nsLFSts);
                    w.WriteString(parameters.OpCode);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.MfaCode))
                {
                    w.WriteStartElement("lfsts", "MfaCode", nsLFSts);
                    w.WriteString(parameters.MfaCode);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.RelayState))
                {
                    w.WriteStartElement("lfsts", "RelayState", nsLFSts);
                    w.WriteString(parameters.RelayState);
                    w.WriteEndElement();
                }
                if (!string.IsNullOrEmpty(parameters.FederationSamlResponse))
                {
                    w.WriteStartElement("lfsts", "FederationSamlResponse", nsLFSts);
                    w.WriteString(parameters.FederationSamlResponse);
                    w.WriteEndElement();
                }

                // OverrideDeviceLicense is always written, as "1" or "0". The optional elements
                // above are left out when null or empty.
                w.WriteStartElement("lfsts", "OverrideDeviceLicense", nsLFSts);
                w.WriteString(parameters.OverrideDeviceLicense ? "1" : "0");
                w.WriteEndElement();
                // This closes ObnevioContext. IdentityProviderParameters below is therefore a
                // sibling of the context inside RequestSecurityToken, not a child of it.
                w.WriteEndElement();

                if (parameters.IdentityProviderParameters != null)
                {
                    w.WriteStartElement("lfsts", "IdentityProviderParameters", nsLFSts);
                    foreach (KeyValuePair<string, string> pair in parameters.IdentityProviderParameters)
                    {
                        // Each key becomes an element local name, so keys must be valid XML names.
                        // The repository logins write a single Repository element here.
                        w.WriteStartElement("lfsts", pair.Key, nsLFSts);
                        w.WriteString(pair.Value);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }

                w.WriteEndElement();
            }

            return sb.ToString();
        }
        #endregion // version 1 apis

        #region security token
        /// <summary>
        /// Values start at 1, so default(TokenType), which is 0, matches no member.
        /// </summary>
        public enum TokenType 
        {
            SecurityToken = 1,
            ContinuationToken = 2,
            PasswordResetToken = 3
        }

        /// <summary>
        /// Result of a Login2 call. Type says how to read Token: a serialized assertion on success,
        /// or the continuation token taken from the exception data.
        /// </summary>
        public class SecurityTokenData
        {
            public SecurityTokenData(TokenType type, string token)
            {
                this.Type = type;
                this.Token = token;
            }

            public TokenType Type { get; }
            public string Token { get; }
        }

        #endregion
    }
}
