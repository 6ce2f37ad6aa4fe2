/*
 * Wraps one license database on a license manager server and exposes its administration as
 * synchronous HTTP calls, with a single asynchronous exception. Most instance methods build a URI
 * with GetUriBuilder, which adds the session token and the database's realm name as query
 * parameters. They send the request through WebUtils.SendRequest, deserialize the reply into a
 * LicenseManagerService type and, where a wrapper class exists, wrap each result together with
 * this Database. Create and Attach return instances with no session token, so SessionToken must be
 * set before any call that uses the default token-bearing URI; GetSecurityTokenFromMfaToken sets
 * it directly, and the login methods hand this instance to SessionTokenFactory. The activation,
 * import and deactivation methods also update the locally held database Flags, so IsLicenseValid
 * reflects their outcome without another fetch. Most methods catch every exception and rethrow the
 * result of Utils.ConvertLMException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Net;
using System.Web;
using Obnevio.LicenseManager.LMO.LicenseManagerService;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Obnevio.LicenseManager.LMO
{
    public class Database
    {
        /// <summary>
        /// ID that GetRootContainer passes to GetContainer when it looks up the root container.
        /// </summary>
        public const int kRootContainerID = 1;

        /// <summary>
        /// Server-side description of this database: name, realm, SQL server, DBMS type and flags.
        /// Create and Attach fill it with the server's reply, and the license methods below change
        /// its Flags in place. GetUriBuilder reads its realm name whenever it is not null.
        /// </summary>
        LicenseDatabase m_Database;
        /// <summary>
        /// Server that every request goes to. WebUtils.GetUriBuilder takes it to form the base URI,
        /// and SspiHelper.SspiLogin and GetLMSSessionToken also take it.
        /// </summary>
        Server m_Server;
        /// <summary>
        /// Current login state. It stays null until a caller or GetSecurityTokenFromMfaToken
        /// assigns SessionToken. While it is null, GetSessionToken and GetSerializedToken throw
        /// InvalidSessionException, which makes every token-bearing GetUriBuilder call fail before
        /// a request is sent.
        /// </summary>
        SessionToken m_SessionToken;

        public Server Server
        {
            get { return m_Server;  }
            // The setter is internal, so only code in this assembly can point an existing instance
            // at another server. Create and Attach set the field directly in their object
            // initializers instead.
            internal set { m_Server = value; }
        }
        /// <summary>
        /// Gives assembly code direct access to the wrapped service object, including replacing it.
        /// Every read-only property below reads through whatever object is held here.
        /// </summary>
        internal LicenseDatabase LicenseDatabase { 
            get { return m_Database; }
            set { m_Database = value; }
        }
        
        public string Name { 
            // Read from the server's reply rather than from the spec, because Create and Attach
            // replace the locally built description with what the server returns.
            get { return m_Database.Name; }
        }
        public string RealmName
        {
            // GetUriBuilder sends this value as the licensedatabase parameter on every call. When
            // the spec names no realm, GetDatabaseObject sets it to the database name.
            get { return m_Database.RealmName; }
        }
        public string LegacyName
        {
            // ImportLegacyDatabase writes this locally after the server's reply has been read. No
            // other method here changes it.
            get { return m_Database.LegacyName; }
        }
        public string SqlServer
        {
            get { return m_Database.SQLServer; }
        }
        public DBMSType DBMSType
        {
            // The service object stores the type as an int, and this cast turns it back into the
            // enum. Casting an int to an enum never checks that the value is defined.
            get { return (DBMSType)m_Database.DBMSType; }
        }
        public SessionToken SessionToken
        {
            get { return m_SessionToken; }
            // A public setter lets a caller install a session obtained elsewhere.
            // GetSecurityTokenFromMfaToken uses it to store the session it builds, and every later
            // token-bearing call reads the token through GetSessionToken.
            set { m_SessionToken = value; }
        }

        // When the database is first created it's initial state is invalid, it cannot be used
        // to service start services and requires a master license to be activated
        public bool IsLicenseValid
        {
            // Tests one bit of the locally held Flags: with InvalidMasterLicense set the result is
            // false, otherwise true. Successful activations and imports clear that bit and a
            // successful Deactivate sets it, so this value changes without a server round trip.
            // Other bits, such as InvalidSubscription, have no effect here.
            get { return (m_Database.Flags & (int)LicenseDatabase.InvalidFlag.InvalidMasterLicense) == 0; }
        }

        /// <summary>
        /// The user must import a legacy database for a special case for legacy customers.  This flag
        /// indicates the database needs it's subscription to be able to unlock the features it was licensed for
        /// </summary>
        public bool IsLockedDown
        {
            // Uses the opposite sense from IsLicenseValid: this is true while the
            // InvalidSubscription bit is set. No method in this class changes that bit, so the
            // value is whatever the server last sent in Flags.
            get { return (m_Database.Flags & (int)LicenseDatabase.InvalidFlag.InvalidSubscription) != 0; }
        }
        /// <summary>
        /// Internal, so outside code gets instances through Create or Attach, whose object
        /// initializers fill the private fields.
        /// </summary>
        internal Database()
        {
        }

        /// <summary>
        /// Builds the database description sent in the Create and Attach bodies. RealmName falls
        /// back to the database name: a spec with DatabaseName "Sales" and a null RealmName yields
        /// RealmName "Sales". The DBMS type enum is stored as an int to match the service type.
        /// Flags keep their default value.
        /// </summary>
        static LicenseDatabase GetDatabaseObject(DatabaseSpec spec)
        {
            LicenseDatabase db = new LicenseDatabase();
            db.DBMSType = (int)spec.DBMSType;
            db.Name = spec.DatabaseName;
            db.RealmName = spec.RealmName != null ? spec.RealmName : db.Name;
            db.SQLServer = spec.SQLServerName;
            return db;
        }
        
        /// <summary>
        /// Asks the server to end the operation that opToken identifies, for example one started by
        /// BeginUserListing. The Guid travels as the POST body, and the response is not read.
        /// </summary>
        public void CloseOperation(Guid opToken)
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/licensemanager/closeOperation");
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, opToken);
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Derives a legacy database name from a Windows-style file path, reads the whole file into
        /// memory and passes both to the byte-array overload. A path with no backslash is rejected,
        /// so a bare name such as "lic.db" throws ArgumentException. Both argument exceptions pass
        /// through ConvertLMException like any other failure.
        /// </summary>
        public int ImportLegacyDatabase(string path)
        {
            try
            {
                // Null and empty paths both raise ArgumentNullException, before any file access
                // takes place.
                if (String.IsNullOrEmpty(path))
                    throw new System.ArgumentNullException();

                // i is the position of the last backslash, and the file name starts just after it.
                int i = path.LastIndexOf('\\');
                if (i == -1)
                    throw new System.ArgumentException();

                // j is the position of the last dot anywhere in the path, which can fall inside a
                // folder name.
                int j = path.LastIndexOf('.');
                // When the path has no dot (j = -1), or its last dot comes before the last
                // backslash, j < i and everything after the backslash is the name. For
                // "C:\data\lic", i = 7 and j = -1, so Substring(8) gives "lic".
                string legacyDatabaseName = (j < i) ? path.Substring(i + 1) : path.Substring(i + 1, j - i);
                // ReadAllBytes loads the entire file at once. A missing or locked file throws
                // here, and the catch converts that exception.
                byte[] legacyDatabaseData = System.IO.File.ReadAllBytes(path);
                return ImportLegacyDatabase(legacyDatabaseName, legacyDatabaseData);
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Uploads the legacy database bytes as the POST body and returns the server's integer
        /// result unchanged. The name never goes to the server: once the reply deserializes, it is
        /// written to LegacyName whatever the result code is.
        /// </summary>
        public int ImportLegacyDatabase(string legacyDatabaseName, byte[] legacyDatabaseData)
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/licdb/importlegacydatabase");
                // The using block disposes the response, and with it the connection, after the
                // body has been read.
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, legacyDatabaseData))
                {
                    int result = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    m_Database.LegacyName = legacyDatabaseName;
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Creates a new license database on the server named in spec and returns a Database bound
        /// to it. The steps run in this order: read the optional DBMS credentials, get an SSPI
        /// negotiation token, post the description with the encoded credentials, then wrap the
        /// description the server returns. The new instance has no session token, so token-bearing
        /// calls on it throw InvalidSessionException until a session is set.
        /// </summary>
        public static Database Create(DatabaseSpec spec)
        {
            try
            {
                string dbmsUsername = null;
                string dbmsPassword = null;
                // Without a DBMSCredential both values stay null, and null is what reaches
                // EasyEncode.
                if (spec.DBMSCredential != null)
                {
                    dbmsUsername = spec.DBMSCredential.UserName;
                    dbmsPassword = spec.DBMSCredential.Password;
                }

                // No Database exists yet and so no session token either, so the SSPI token
                // obtained here authenticates the create request.
                string negoToken = SspiHelper.SspiLogin(spec.Server);

                // The static WebUtils builder is used rather than the instance GetUriBuilder, so
                // this code adds no sessiontoken or licensedatabase query parameter. The body
                // identifies the database instead.
                UriBuilder uriBuilder = WebUtils.GetUriBuilder(spec.Server);
                uriBuilder.Path = "/lflicmgr/licdb/create";

                LicenseDatabase database = GetDatabaseObject(spec);
                // Username and password pass through WebUtils.EasyEncode before they go into the
                // body, while the negotiation token is sent as received.
                CreateLicenseDatabaseArgs parameters = new CreateLicenseDatabaseArgs() { LicenseDB = database, NegoToken = negoToken, EncodedUsername = WebUtils.EasyEncode(dbmsUsername), EncodedPassword = WebUtils.EasyEncode(dbmsPassword) };

                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters))
                {
                    // The server's copy replaces the locally built description. Any value the
                    // server fills in or changes is what the new instance holds from then on.
                    database = WebUtils.DeserializeFromStream<LicenseDatabase>(webResponse.GetResponseStream());
                    Database newDB = new Database() { m_Server = spec.Server, m_Database = database };
                    return newDB;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Follows the same sequence as Create but posts to the attach endpoint and adds the files
        /// array to the body as Paths. The returned Database likewise starts with no session token.
        /// </summary>
        public static Database Attach(DatabaseSpec spec, string[] files)
        {
            try
            {
                string dbmsUsername = null;
                string dbmsPassword = null;
                // As in Create, both credential values stay null when the spec has no
                // DBMSCredential.
                if (spec.DBMSCredential != null)
                {
                    dbmsUsername = spec.DBMSCredential.UserName;
                    dbmsPassword = spec.DBMSCredential.Password;
                }

                // An SSPI token authenticates this call because no logged-in instance exists yet.
                string negoToken = SspiHelper.SspiLogin(spec.Server);

                // The URI is built from the server alone, with no session or realm parameters
                // added by this code.
                UriBuilder uriBuilder = WebUtils.GetUriBuilder(spec.Server);
                uriBuilder.Path = "/lflicmgr/licdb/attach";

                LicenseDatabase database = GetDatabaseObject(spec);
                AttachLicenseDatabaseArgs parameters = new AttachLicenseDatabaseArgs() { LicenseDB = database, NegoToken = negoToken, EncodedUsername = WebUtils.EasyEncode(dbmsUsername), EncodedPassword = WebUtils.EasyEncode(dbmsPassword), Paths = files };
                
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters))
                {
                    // The server's reply replaces the description built from the spec before it is
                    // wrapped.
                    database = WebUtils.DeserializeFromStream<LicenseDatabase>(webResponse.GetResponseStream());
                    Database newDB = new Database() { m_Server = spec.Server, m_Database = database };
                    return newDB;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns the inner service token of the current session, the object whose Token string
        /// GetUriBuilder puts in the query. It throws InvalidSessionException when no session has
        /// been set, which is how token-bearing calls fail before login.
        /// </summary>
        public LicenseManagerService.SessionToken GetSessionToken()
        {
            if (m_SessionToken == null) throw new InvalidSessionException();
            return m_SessionToken.Token;
        }

        /// <summary>
        /// Runs the same null check as GetSessionToken but returns the serialized form kept
        /// alongside the service token. GetSecurityTokenFromMfaToken fills both parts.
        /// </summary>
        public string GetSerializedToken()
        {
            if (m_SessionToken == null) throw new InvalidSessionException();
            return m_SessionToken.SerializedToken;
        }
       
        /// <summary>
        /// Login2 and the other methods whose names end in 2 return the SecurityTokenData that
        /// SessionTokenFactory produces, while the matching methods without the 2 return nothing.
        /// Every overload that lacks a useAuthAPIIssueToken argument passes false.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData Login2(SessionTokenParameters parameters)
        {
            return Login2(parameters, false);
        }

        /// <summary>
        /// Passes this Database, the parameters and the flag unchanged to
        /// SessionTokenFactory.Login2. No login logic runs in this class.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData Login2(SessionTokenParameters parameters, bool useAuthAPIIssueToken)
        {
            return SessionTokenFactory.Login2(this, parameters, useAuthAPIIssueToken);
        }

        /// <summary>
        /// The void form of Login2, with useAuthAPIIssueToken set to false.
        /// </summary>
        public void Login(SessionTokenParameters parameters)
        {
            Login(parameters, false);
        }

        /// <summary>
        /// Delegates to SessionTokenFactory.Login with this instance and returns nothing to the
        /// caller.
        /// </summary>
        public void Login(SessionTokenParameters parameters, bool useAuthAPIIssueToken)
        {
            SessionTokenFactory.Login(this, parameters, useAuthAPIIssueToken);
        }

        /// <summary>
        /// The Windows login that takes no credentials, with the flag defaulted to false.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginWindows2()
        {
            return LoginWindows2(false);
        }

        /// <summary>
        /// Calls SessionTokenFactory.LoginWindows2, which receives no username or password from
        /// this class.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginWindows2(bool useAuthAPIIssueToken)
        {
            return SessionTokenFactory.LoginWindows2(this, useAuthAPIIssueToken);
        }

        /// <summary>
        /// The void Windows login, with the flag defaulted to false.
        /// </summary>
        public void LoginWindows()
        {
            LoginWindows(false);
        }

        /// <summary>
        /// Delegates to SessionTokenFactory.LoginWindows, which receives no credentials from this
        /// class.
        /// </summary>
        public void LoginWindows(bool useAuthAPIIssueToken)
        {
            SessionTokenFactory.LoginWindows(this, useAuthAPIIssueToken);
        }

        /// <summary>
        /// The overload with explicit Windows credentials. It forwards them with
        /// useAuthAPIIssueToken set to false.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginWindows2(string username, string password)
        {
            return LoginWindows2(username, password, false);
        }

        /// <summary>
        /// Unlike the Windows login that takes no credentials, this overload packs the credentials
        /// into SessionTokenParameters and goes through SessionTokenFactory.Login2, the same path
        /// as Login2(parameters). Only Username and Password are set, and every other parameter
        /// keeps its default.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginWindows2(string username, string password, bool useAuthAPIIssueToken)
        {
            SessionTokenParameters parameters = new SessionTokenParameters();
            parameters.Username = username;
            parameters.Password = password;
            return SessionTokenFactory.Login2(this, parameters, useAuthAPIIssueToken);
        }

        public void LoginWindows(string username, string password)
        {
            LoginWindows(username, password, false);
        }

        /// <summary>
        /// Packs the credentials the same way but uses SessionTokenFactory.Login rather than
        /// LoginWindows, and returns nothing.
        /// </summary>
        public void LoginWindows(string username, string password, bool useAuthAPIIssueToken)
        {
            SessionTokenParameters parameters = new SessionTokenParameters();
            parameters.Username = username;
            parameters.Password = password;
            SessionTokenFactory.Login(this, parameters, useAuthAPIIssueToken);
        }

        /// <summary>
        /// Repository login that returns token data, with the flag defaulted to false.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginRepository2(string identityProvider, string repository, string username, string password)
        {
            return LoginRepository2(identityProvider, repository, username, password, false);
        }

        /// <summary>
        /// Forwards the identity provider, repository and credentials to
        /// SessionTokenFactory.LoginRepository2 unchanged.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginRepository2(string identityProvider, string repository, string username, string password, bool useAuthAPIIssueToken)
        {
            return SessionTokenFactory.LoginRepository2(this, identityProvider, repository, username, password, useAuthAPIIssueToken);
        }

        /// <summary>
        /// Void repository login, with the flag defaulted to false.
        /// </summary>
        public void LoginRepository(string identityProvider, string repository, string username, string password)
        {
            LoginRepository(identityProvider, repository, username, password, false);
        }

        /// <summary>
        /// Forwards all five arguments to SessionTokenFactory.LoginRepository.
        /// </summary>
        public void LoginRepository(string identityProvider, string repository, string username, string password, bool useAuthAPIIssueToken)
        {
            SessionTokenFactory.LoginRepository(this, identityProvider, repository, username, password, useAuthAPIIssueToken);
        }

        /// <summary>
        /// mfaCode is optional and reaches the factory as null when it is omitted. Because both
        /// overloads end in an optional string, a call that passes four strings binds here, and the
        /// fourth string is taken as mfaCode. A call binds to the overload with a bool only when a
        /// bool is passed fourth.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginObnevio2(string organization, string username, string password, string mfaCode = null)
        {
            return LoginObnevio2(organization, username, password, false, mfaCode);
        }

        /// <summary>
        /// Passes the organization, the credentials, the flag and the optional mfaCode to
        /// SessionTokenFactory.LoginObnevio2.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginObnevio2(string organization, string username, string password, bool useAuthAPIIssueToken, string mfaCode = null)
        {
            return SessionTokenFactory.LoginObnevio2(this, organization, username, password, useAuthAPIIssueToken, mfaCode);
        }

        /// <summary>
        /// Void form of the organization login, with the same four-string binding rule as
        /// LoginObnevio2.
        /// </summary>
        public void LoginObnevio(string organization, string username, string password, string mfaCode = null)
        {
            LoginObnevio(organization, username, password, false, mfaCode);
        }

        /// <summary>
        /// Delegates to SessionTokenFactory.LoginObnevio with every argument unchanged.
        /// </summary>
        public void LoginObnevio(string organization, string username, string password, bool useAuthAPIIssueToken, string mfaCode = null)
        {
            SessionTokenFactory.LoginObnevio(this, organization, username, password, useAuthAPIIssueToken, mfaCode);
        }

        /// <summary>
        /// LDAP login that returns token data, with the flag defaulted to false.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginLDAP2(string identityProvider, string username, string password)
        {
            return LoginLDAP2(identityProvider, username, password, false);
        }

        /// <summary>
        /// Forwards the identity provider name and credentials to SessionTokenFactory.LoginLDAP2.
        /// </summary>
        public LMO.SessionTokenFactory.SecurityTokenData LoginLDAP2(string identityProvider, string username, string password, bool useAuthAPIIssueToken)
        {
            return SessionTokenFactory.LoginLDAP2(this, identityProvider, username, password, useAuthAPIIssueToken);
        }

        /// <summary>
        /// Void LDAP login, with the flag defaulted to false.
        /// </summary>
        public void LoginLDAP(string identityProvider, string username, string password)
        {
            LoginLDAP(identityProvider, username, password, false);
        }

        /// <summary>
        /// Delegates to SessionTokenFactory.LoginLDAP with this instance.
        /// </summary>
        public void LoginLDAP(string identityProvider, string username, string password, bool useAuthAPIIssueToken)
        {
            SessionTokenFactory.LoginLDAP(this, identityProvider, username, password, useAuthAPIIssueToken);
        }

        /// <summary>
        /// SAML login has no useAuthAPIIssueToken variant and no form that returns
        /// SecurityTokenData. The assertion goes to SessionTokenFactory.LoginSamlAssertion
        /// unchanged.
        /// </summary>
        public void LoginSamlAssertion(string assertion)
        {
            SessionTokenFactory.LoginSamlAssertion(this, assertion);
        }

        /// <summary>
        /// Sends the connection string as the connectionstring query parameter of a PUT, next to
        /// the session token and realm, so the value travels in the request URI rather than in a
        /// body. The response is not read.
        /// </summary>
        public void SetConnectionString(string connectionString)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["connectionstring"] = connectionString;
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/licdb/setconnectionstring", parameters);
                WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri);
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Passes false for the token flag, so this works before any login. The realm is still
        /// added whenever the wrapped database object is set.
        /// </summary>
        public List<LicenseManagerService.FederationLoginOption> GetAllFederationLoginOptions()
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/identityprovider/listallfederationloginoptions", false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<LicenseManagerService.FederationLoginOption>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Both values travel as query parameters and no session token is added, so a caller can
        /// fetch the redirect URL before signing in. The server's reply is deserialized as a plain
        /// string.
        /// </summary>
        public string GetFederatedLoginRedirectUrl(string identityProviderName, string targetUrl)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["providername"] = identityProviderName;
                parameters["targeturl"] = targetUrl;
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/identityprovider/lookupfederationloginredirecturl", parameters, false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<System.String>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Another lookup that needs no session, in the same group as the other identity provider
        /// calls made before sign-in.
        /// </summary>
        public string GetSamlLoginDefaultLandingUrl()
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/identityprovider/lookupdefaultlandingurl", false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<System.String>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up SAML request parameters by provider name and STS alias, without a session
        /// token. GetSamlRequestParametersByEntityID does the same with an entity ID.
        /// </summary>
        public LicenseManagerService.SamlRequestParameters GetSamlRequestParameters(string identityProviderName, string stsAlias)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["providername"] = identityProviderName;
                parameters["stsalias"] = stsAlias;
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/identityprovider/getsamlrequestparams", parameters, false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<LicenseManagerService.SamlRequestParameters>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Same as GetSamlRequestParameters, except that the provider is chosen by entity ID
        /// through the entityid parameter.
        /// </summary>
        public LicenseManagerService.SamlRequestParameters GetSamlRequestParametersByEntityID(string entityID, string stsAlias)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["entityid"] = entityID;
                parameters["stsalias"] = stsAlias;
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/identityprovider/getsamlrequestparamsbyentity", parameters, false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<LicenseManagerService.SamlRequestParameters>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Adds a host by its fully qualified name, which travels as the POST body;
        /// RemoveHostFromCluster sends the name as a query parameter instead. The response is
        /// closed at once without being read.
        /// </summary>
        public void AddHostToCluster(string fqdn)
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/cluster/addHost");
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, fqdn).Close();
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Uses HTTP DELETE with the name in the fqdn query parameter, and closes the response
        /// immediately.
        /// </summary>
        public void RemoveHostFromCluster(string fqdn)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["fqdn"] = fqdn;
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/cluster/removeHost", parameters);
                WebUtils.SendRequest(WebUtils.HTTP_DELETE, uriBuilder.Uri).Close();
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns host names as plain strings, whereas GetAllHosts returns wrapped Host objects.
        /// </summary>
        public List<string> GetAllClusterHosts()
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/cluster/listAllHosts");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<System.String>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Needs no session token. The realm is still added when the database object is set.
        /// </summary>
        public List<string> GetAllPublishedNamespaces()
        {
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/licdb/listallpublishednamespaces", false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<String>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Gets a list of container level settings in the database
        /// </summary>
        /// <param name="settings">list of setting names, or null to return all settings</param>
        /// <returns>A Dictioary of the settings and values created</returns>
        public Dictionary<string, string> GetSettings(List<string> settings)
        {
            // With a null or empty list, settingsArray stays null and the body is the same in both
            // cases; a list of two names becomes a two-element array. The lookup is a POST so that
            // the names can travel in the body.
            try
            {
                string[] settingsArray = null;
                if (settings != null && settings.Count > 0)
                {
                    settingsArray = settings.ToArray();
                }
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/licdb/lookupsettings");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, settingsArray))
                {
                    return WebUtils.DeserializeFromStream<Dictionary<string, string>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Adds or removes the container level settings in the database
        /// </summary>
        /// <param name="settings">Dictionary of setting names to setting values.  To remove a setting, set its value to null.</param>
        /// <returns>GenericResult with 0 for success or -1 if there was a failure</returns>
        public int SetSettings(Dictionary<string, string> settings)
        {
            // Sends the whole dictionary as the PUT body and returns the server's int unchanged.
            // Unlike the license methods, this method does no local bookkeeping on the result.
            try
            {
                UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/licdb/setsettings");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, settings))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

		/// <summary>
		/// Gets a Dictionary of license UUID to license alias for all licenses in Licensing Service.
		/// </summary>
		public Dictionary<Guid, string> GetLicenseAliases()
		{
			// Fetches the whole alias map in one GET, with no filtering on this side.
			try
			{
				UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/license/lookupaliases");
				using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
				{
					return WebUtils.DeserializeFromStream<Dictionary<Guid, string>>(webResponse.GetResponseStream());
				}
			}
			catch (Exception ex) { throw Utils.ConvertLMException(ex); }
		}

		/// <summary>
		/// Sets the aliases of the specified licenses.
		/// </summary>
		/// <param name="aliases">Dictionary of UUID to alias for the licenses to be changed.</param>
		/// <returns>0 if successful</returns>
		public int SetLicenseAliases(Dictionary<Guid, string> aliases)
		{
			// Only the licenses in the map are sent, as the PUT body. The returned int is the
			// server's code, passed through unchanged.
			try
			{
				UriBuilder uriBuilder = this.GetUriBuilder("/lflicmgr/license/setaliases");
				using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, aliases))
				{
					return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
				}
			}
			catch (Exception ex) { throw Utils.ConvertLMException(ex); }
		}

		/// <summary>
		/// Detaches this database from the server. Like Create it authenticates with an SSPI token
		/// and builds the URI without the instance GetUriBuilder, but it also sends the current
		/// session token when one exists. The result depends only on the HTTP status: a non-success
		/// status returns the Internal code and a success status returns Success, and the body is
		/// never read. flags are passed to the server unchanged.
		/// </summary>
		public int Detach(int flags)
        {
            try
            {
                string negoToken = SspiHelper.SspiLogin(this.Server);

                UriBuilder uriBuilder = WebUtils.GetUriBuilder(this.Server);
                uriBuilder.Path = "/lflicmgr/licdb/detach";

                DetachLicenseDatabaseArgs parameters = new DetachLicenseDatabaseArgs();
                // A missing session is allowed here: a null m_SessionToken sends a null token,
                // where GetSessionToken would have thrown.
                parameters.SessionToken = m_SessionToken == null ? null : m_SessionToken.Token;
                // The wrapped description in the body tells the server which database to detach,
                // because this URI carries no licensedatabase parameter.
                parameters.LicenseDB = m_Database;
                parameters.NegoToken = negoToken;
                parameters.Flags = flags;

                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_DELETE, uriBuilder.Uri, parameters))
                {
                    // Any status that SendRequest returns without throwing is checked here and
                    // collapsed into one of the two business codes.
                    if (!WebUtils.IsSuccessStatusCode(webResponse.StatusCode))
                    {
                        return (int)LicenseDatabase.BusinessCode.Internal;
                    }
                    return (int)LicenseDatabase.BusinessCode.Success;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Posts to the import endpoint and returns the server's integer code. Only a Success code
        /// clears the InvalidMasterLicense bit locally; any other code leaves Flags unchanged and
        /// is handed back for the caller to handle.
        /// </summary>
        public int ImportMasterLicense(byte[] licenseData)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/importmasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    int result = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    // clear invalid license flag
                    if (result == (int)LicenseDatabase.BusinessCode.Success)
                    {
                        // If Flags holds both InvalidMasterLicense and InvalidSubscription, &=
                        // ~InvalidMasterLicense leaves only InvalidSubscription. IsLicenseValid
                        // then turns true while IsLockedDown stays true.
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns license usage errors instead of a code. The license bytes and flags travel in an
        /// ImportMasterLicenseArgs body. Each service error is wrapped in the LMO
        /// LicenseUsageErrorInfo type, in the server's order. An empty list counts as success and
        /// clears the InvalidMasterLicense bit, while one or more errors leave Flags unchanged.
        /// </summary>
        public List<LicenseUsageErrorInfo> ImportMasterLicense2(byte[] licenseData, int flags)
        {
            try
            {
                ImportMasterLicenseArgs parameters = new ImportMasterLicenseArgs() { LicenseData = licenseData, Flags = flags };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/importmasterlicense2");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters))
                {
                    var usageErrorInfoList = WebUtils.DeserializeFromStream<List<LicenseManagerService.LicenseUsageErrorInfo>>(webResponse.GetResponseStream());
                    List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo> myUsageErrorInfoList = new List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo>();
                    foreach (var info in usageErrorInfoList)
                    {
                        myUsageErrorInfoList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    // Success is decided by count alone: zero errors means the import took effect
                    // locally.
                    if (myUsageErrorInfoList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUsageErrorInfoList;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns the new master license together with the usage errors. The service MasterLicense
        /// is wrapped with this Database, and each error is converted to the LMO type. The flag
        /// rule matches ImportMasterLicense2: the bit is cleared only when the error list is empty.
        /// </summary>
        public LicenseUpdateResult ImportMasterLicense3(byte[] licenseData, int flags)
        {
            try
            {
                ImportMasterLicenseArgs parameters = new ImportMasterLicenseArgs() { LicenseData = licenseData, Flags = flags };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/importmasterlicense3");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters))
                {
                    var updateResult = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.LicenseUpdateResult>(webResponse.GetResponseStream());
                    LicenseUpdateResult myUpdateResult = new LicenseUpdateResult();
                    // The new MasterLicense wrapper is given this instance, the same way
                    // GetMasterLicense builds its result.
                    myUpdateResult.NewMasterLicense = new MasterLicense(updateResult.NewMasterLicense, this);
                    myUpdateResult.LicenseUsageErrorList = new List<LicenseUsageErrorInfo>();
                    foreach (var info in updateResult.LicenseUsageErrorList)
                    {
                        myUpdateResult.LicenseUsageErrorList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    if (myUpdateResult.LicenseUsageErrorList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUpdateResult;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Retries a pending master license renewal, with no body. The reply is handled like
        /// Activate2: errors are wrapped, and an empty list clears the InvalidMasterLicense bit.
        /// </summary>
        public List<LicenseUsageErrorInfo> RetryPendingRenewal()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/retrypendingmasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    var usageErrorInfoList = WebUtils.DeserializeFromStream<List<LicenseManagerService.LicenseUsageErrorInfo>>(webResponse.GetResponseStream());
                    List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo> myUsageErrorInfoList = new List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo>();
                    foreach (var info in usageErrorInfoList)
                    {
                        myUsageErrorInfoList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    if (myUsageErrorInfoList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUsageErrorInfoList;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Declines the pending renewal and returns the server's renewal info. The MasterLicense
        /// inside the reply is set to null before wrapping, so the returned object carries none. A
        /// null reply returns null.
        /// </summary>
        public MasterLicenseRenewalInfo DeclinePendingRenewal()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/declinependingmasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<LicenseManagerService.MasterLicenseRenewalInfo>(webResponse.GetResponseStream());
                    if (result != null)
                        result.MasterLicense = null;
                    return result == null ? null : new MasterLicenseRenewalInfo(result, this);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }
        
        /// <summary>
        /// Imports a master license together with a feature migration map and application limit
        /// targets, all in one body. No response is read, and the InvalidMasterLicense bit is
        /// cleared as soon as SendRequest returns. If SendRequest throws, the catch rethrows the
        /// converted exception and Flags stay unchanged.
        /// </summary>
        public void ImportMasterLicenseWithMigrationMap(byte[] licenseData, Dictionary<Guid, List<string>> featureMap, List<Guid> affectAppLimitUuids, Guid targetAppLimit, bool forceApp, bool forceOrg)
        {
            try
            {
                ImportMasterLicenseWithMapArgs parameters = new ImportMasterLicenseWithMapArgs() { LicenseData = licenseData, FeatureMap = featureMap, AffectAppLimitUuids = affectAppLimitUuids, TargetAppLimit = targetAppLimit, ForceApp = forceApp, ForceOrg = forceOrg };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/importmasterlicensewithmap");
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters);
                // clear invalid license flag
                m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The activation-key counterpart of ImportMasterLicenseWithMigrationMap.
        /// licenseFeatureMask goes into the body as FeatureMask, and the bit is cleared after any
        /// send that does not throw, just as there.
        /// </summary>
        public void UseActivationKeyWithMigration(string activationKey, int licenseFeatureMask, Dictionary<Guid, List<string>> featureMap, List<Guid> affectAppLimitUuids, Guid targetAppLimit, bool forceApp, bool forceOrg)
        {
            try
            {
                UseActicationKeyWithMapArgs parameters = new UseActicationKeyWithMapArgs() { ActivationKey = activationKey, FeatureMask = licenseFeatureMask, FeatureMap = featureMap, AffectAppLimitUuids = affectAppLimitUuids, TargetAppLimit = targetAppLimit, ForceApp = forceApp, ForceOrg = forceOrg };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/useactivationkeywithmap");
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters);
                // clear invalid license flag
                m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Activates the master license with the key as the POST body. As in ImportMasterLicense,
        /// only a Success code clears InvalidMasterLicense.
        /// </summary>
        public int Activate(string key)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/activatemasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, key))
                {
                    int result = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    // clear invalid license flag
                    if (result == (int)LicenseDatabase.BusinessCode.Success)
                    {
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The key and flags travel together in ActivateMasterLicenseArgs. The usage error list in
        /// the reply is handled as in ImportMasterLicense2.
        /// </summary>
        public List<LicenseUsageErrorInfo> Activate2(string key, int flags)
        {
            try
            {
                ActivateMasterLicenseArgs args = new ActivateMasterLicenseArgs() { Key = key, Flags = flags };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/activatemasterlicense2");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, args))
                {
                    var usageErrorInfoList = WebUtils.DeserializeFromStream<List<LicenseManagerService.LicenseUsageErrorInfo>>(webResponse.GetResponseStream());
                    List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo> myUsageErrorInfoList = new List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo>();
                    foreach (var info in usageErrorInfoList)
                    {
                        myUsageErrorInfoList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    if (myUsageErrorInfoList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUsageErrorInfoList;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Adds a feature mask to activation and returns a LicenseUpdateResult built the same way
        /// as in ImportMasterLicense3, with the same rule that clears the bit on an empty error
        /// list.
        /// </summary>
        public LicenseUpdateResult ActivateWithFeatureMask(string key, int licenseFeatureMask, int flags)
        {
            try
            {
                ActivateMasterLicenseWithFeatureMaskArgs args = new ActivateMasterLicenseWithFeatureMaskArgs() { Key = key, Flags = flags, FeatureMask = licenseFeatureMask };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/activatemasterlicensewithmask");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, args))
                {
                    var updateResult = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.LicenseUpdateResult>(webResponse.GetResponseStream());
                    LicenseUpdateResult myUpdateResult = new LicenseUpdateResult();
                    myUpdateResult.NewMasterLicense = new MasterLicense(updateResult.NewMasterLicense, this);
                    myUpdateResult.LicenseUsageErrorList = new List<LicenseUsageErrorInfo>();
                    foreach (var info in updateResult.LicenseUsageErrorList)
                    {
                        myUpdateResult.LicenseUsageErrorList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    if (myUpdateResult.LicenseUsageErrorList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUpdateResult;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Reactivates the current master license without a key or body. A Success code clears the
        /// local InvalidMasterLicense bit.
        /// </summary>
        public int Reactivate()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/reactivatemasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    int result = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    // clear invalid license flag
                    if (result == (int)LicenseDatabase.BusinessCode.Success)
                    {
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// flags alone form the POST body. Error wrapping and flag clearing follow Activate2.
        /// </summary>
        public List<LicenseUsageErrorInfo> Reactivate2(int flags)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/reactivatemasterlicense2");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, flags))
                {
                    var usageErrorInfoList = WebUtils.DeserializeFromStream<List<LicenseManagerService.LicenseUsageErrorInfo>>(webResponse.GetResponseStream());
                    List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo> myUsageErrorInfoList = new List<Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo>();
                    foreach (var info in usageErrorInfoList)
                    {
                        myUsageErrorInfoList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    if (myUsageErrorInfoList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUsageErrorInfoList;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The mask and flags travel in ReactivateMasterLicenseArgs, and the result is assembled as
        /// in ActivateWithFeatureMask.
        /// </summary>
        public LicenseUpdateResult ReactivateWithFeatureMask(int licenseFeatureMask, int flags)
        {
            try
            {
                ReactivateMasterLicenseArgs args = new ReactivateMasterLicenseArgs() { Flags = flags, FeatureMask = licenseFeatureMask };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/reactivatemasterlicensewithmask");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, args))
                {
                    var updateResult = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.LicenseUpdateResult>(webResponse.GetResponseStream());
                    LicenseUpdateResult myUpdateResult = new LicenseUpdateResult();
                    myUpdateResult.NewMasterLicense = new MasterLicense(updateResult.NewMasterLicense, this);
                    myUpdateResult.LicenseUsageErrorList = new List<LicenseUsageErrorInfo>();
                    foreach (var info in updateResult.LicenseUsageErrorList)
                    {
                        myUpdateResult.LicenseUsageErrorList.Add(new Obnevio.LicenseManager.LMO.LicenseUsageErrorInfo(info));
                    }

                    if (myUpdateResult.LicenseUsageErrorList.Count == 0)
                    {
                        // clear invalid license flag
                        m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }

                    return myUpdateResult;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The migration form of reactivation. Like the other map-based methods, it reads no
        /// response and clears the bit once the send returns without throwing.
        /// </summary>
        public void ReactivateWithMigration(int licenseFeatureMask, Dictionary<Guid, List<string>> featureMap, List<Guid> affectAppLimitUuids, Guid targetAppLimit, bool forceApp, bool forceOrg)
        {
            try
            {
                ReactivateMasterWithMapArgs parameters = new ReactivateMasterWithMapArgs() { FeatureMap = featureMap, FeatureMask = licenseFeatureMask, AffectAppLimitUuids = affectAppLimitUuids, TargetAppLimit = targetAppLimit, ForceApp = forceApp, ForceOrg = forceOrg };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/reactivatemasterlicensewithmap");
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters);
                // clear invalid license flag
                m_Database.Flags &= ~(int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }
        
        /// <summary>
        /// The reverse of the activation methods: a Success code sets the InvalidMasterLicense bit
        /// locally, so IsLicenseValid becomes false without another fetch. Any other code leaves
        /// Flags as they were.
        /// </summary>
        public int Deactivate()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/deactivatemasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    int result = WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                    // set invalid license flag
                    if (result == (int)LicenseDatabase.BusinessCode.Success)
                    {
                        // |= turns the bit on and leaves every other bit unchanged.
                        m_Database.Flags |= (int)LicenseDatabase.InvalidFlag.InvalidMasterLicense;
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Posts the inner value of the current session token and returns the server's string.
        /// GetUriBuilder runs first with the token flag on, so with no session it throws
        /// InvalidSessionException before m_SessionToken is read for the body.
        /// </summary>
        public string GetSecurityTokenString()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/licensemanager/getsecuritytokenstring");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, m_SessionToken.Token.Token))
                {
                    return WebUtils.DeserializeFromStream<string>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Fetches the master license. A null reply returns null rather than an empty wrapper.
        /// </summary>
        public MasterLicense GetMasterLicense()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/getmasterlicense");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.MasterLicense result = WebUtils.DeserializeFromStream<LicenseManagerService.MasterLicense>(webResponse.GetResponseStream());
                    if (result == null)
                        return null;
                    return new MasterLicense(result, this);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns the raw license file bytes exactly as deserialized from the response.
        /// </summary>
        public byte[] GetMasterLicenseFile()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/getmasterlicensefile");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<byte[]>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// A null reply maps to null; otherwise the renewal info is wrapped with this Database.
        /// </summary>
        public MasterLicenseRenewalInfo GetMasterLicenseRenewalInfo()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/lookupmasterlicenserenewalinfo");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<LicenseManagerService.MasterLicenseRenewalInfo>(webResponse.GetResponseStream());
                    return result == null ? null : new MasterLicenseRenewalInfo(result, this);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Fetches the entire master license on every call and looks the UUID up in its
        /// ApplicationLimits dictionary. An unknown UUID returns null. Looking up several limits
        /// therefore costs one full round trip each.
        /// </summary>
        public ApplicationLimit GetApplicationLimitByUuid(Guid uuid)
        {
            try
            {
                MasterLicense masterLicense = GetMasterLicense();
                if (masterLicense.ApplicationLimits.ContainsKey(uuid))
                {
                    return masterLicense.ApplicationLimits[uuid];
                }
                return null;
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Builds the request URI for every database-scoped call. The session token is added by
        /// default, and GetSessionToken throws InvalidSessionException when no login has happened.
        /// Calls that run before sign-in must therefore pass useAccessToken = false.
        /// </summary>
        public UriBuilder GetUriBuilder(string path, NameValueCollection extraParams = null, bool useAccessToken = true)
        {
            // Starts from the server's base URI produced by WebUtils, then replaces the path. Any
            // query string that base URI already has is parsed and kept.
            UriBuilder uriBuilder = WebUtils.GetUriBuilder(this.Server);
            uriBuilder.Path = path;

            // ParseQueryString returns a collection whose ToString URL-encodes keys and values, so
            // callers can pass raw values such as URLs or names with spaces.
            NameValueCollection queryParams = HttpUtility.ParseQueryString(uriBuilder.Query);
            if (useAccessToken)
            {
                // With no session, GetSessionToken throws InvalidSessionException here, so a
                // token-bearing call fails before any request is sent.
                queryParams["sessiontoken"] = GetSessionToken().Token;
            }
            // The server identifies the database by its realm name, not by Name. The parameter is
            // skipped only when no database object is held.
            if (m_Database != null)
            {
                queryParams["licensedatabase"] = RealmName;
            }
            // Extra parameters are applied last through the indexer, so a key that matches one
            // already set replaces it; extraParams with sessiontoken=x would replace the token
            // added above. A key added more than once in extraParams arrives as one comma-joined
            // value.
            if (extraParams != null)
            {
                foreach (string key in extraParams.AllKeys)
                {
                    queryParams[key] = extraParams[key];
                }
            }
            // Writing Query back replaces whatever query the builder held with the merged and
            // encoded set.
            uriBuilder.Query = queryParams.ToString();
            return uriBuilder;
        }

        /// <summary>
        /// Overload for calls that have no extra parameters but must choose whether the token is
        /// sent.
        /// </summary>
        public UriBuilder GetUriBuilder(string path, bool includeSessionToken) {
            return GetUriBuilder(path, null, includeSessionToken);
        }

        public Container GetRootContainer()
        {
            // The root is the container whose ID is kRootContainerID.
            return GetContainer(kRootContainerID);
        }

        /// <summary>
        /// Looks up one container by ID, sent as the id query parameter, and wraps the reply with
        /// this Database.
        /// </summary>
        public Container GetContainer(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("id", id.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/container/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Container result = WebUtils.DeserializeFromStream<LicenseManagerService.Container>(webResponse.GetResponseStream());
                    return new Container(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists the containers under parentID, keeping the server's order. Each service container
        /// is wrapped with this Database.
        /// </summary>
        public List<Container> GetContainersByParent(int parentID)
        {
            try
            {
                List<Container> containers = new List<Container>();
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("parentID", parentID.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/container/listAllByParentID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.Container> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.Container>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        containers.Add(new Container(this, type));
                    }

                    return containers;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every container in the database, wrapped the same way as in GetContainersByParent.
        /// </summary>
        public List<Container> GetAllContainers()
        {
            try
            {
                List<Container> containers = new List<Container>();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/container/listAll");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.Container> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.Container>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        containers.Add(new Container(this, type));
                    }

                    return containers;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one host by ID and wraps it with this Database.
        /// </summary>
        public Host GetHost(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["id"] = id.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/host/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Host result = WebUtils.DeserializeFromStream<LicenseManagerService.Host>(webResponse.GetResponseStream());
                    return new Host(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists the hosts in one container, sent as containerID, and wraps each one.
        /// </summary>
        public List<Host> GetHostsByContainer(int containerID)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["containerID"] = containerID.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/host/listAllByContainer", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var apps = WebUtils.DeserializeFromStream<List<LicenseManagerService.Host>>(webResponse.GetResponseStream());
                    List<Host> result = new List<Host>();
                    foreach (var app in apps)
                    {
                        result.Add(new Host(this, app));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every host in the database as wrapped Host objects.
        /// </summary>
        public List<Host> GetAllHosts()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/host/listall");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var apps = WebUtils.DeserializeFromStream<List<LicenseManagerService.Host>>(webResponse.GetResponseStream());
                    List<Host> result = new List<Host>();
                    foreach (var app in apps)
                    {
                        result.Add(new Host(this, app));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every registered application, wrapped with this Database.
        /// </summary>
        public List<Application> GetAllRegisteredApplications()
        {
            try
            {
                List<Application> apps = new List<Application>();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/application/listAll");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.Application> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.Application>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        apps.Add(new Application(this, type));
                    }

                    return apps;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Only host.ID is used from the host, sent as hostID, to list the applications registered
        /// on that host.
        /// </summary>
        public List<Application> GetRegisteredApplicationsByHost(Host host)
        {
            try
            {
                List<Application> apps = new List<Application>();
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("hostID", host.ID.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/application/listByHostID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.Application> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.Application>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        apps.Add(new Application(this, type));
                    }

                    return apps;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Filters by the limit's Uuid, sent as licenseUuid to the listByLicenseBlock endpoint.
        /// </summary>
        public List<Application> GetRegisteredApplicationsByLimit(ApplicationLimit limit)
        {
            try
            {
                List<Application> apps = new List<Application>();
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("licenseUuid", limit.Uuid.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/application/listByLicenseBlock", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.Application> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.Application>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        apps.Add(new Application(this, type));
                    }

                    return apps;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one application by UUID, sent in its string form.
        /// </summary>
        public Application GetRegisteredApplication(Guid uuid)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("uuid", uuid.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/application/lookupByUuid", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Application result = WebUtils.DeserializeFromStream<LicenseManagerService.Application>(webResponse.GetResponseStream());
                    return new Application(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up a trustee by numeric ID. User.Create builds the wrapper, whereas groups are
        /// wrapped with a constructor.
        /// </summary>
        public User GetUser(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("id", id.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.User result = WebUtils.DeserializeFromStream<LicenseManagerService.User>(webResponse.GetResponseStream());
                    return User.Create(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up the trustee by its SID string through lookupBySID.
        /// </summary>
        public User GetUser(String sid)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("sid", sid);
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupBySID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.User result = WebUtils.DeserializeFromStream<LicenseManagerService.User>(webResponse.GetResponseStream());
                    return User.Create(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Both the name and the organization go in the query, and the server matches on the pair.
        /// </summary>
        public User GetUser(String name, String organizationName)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("name", name);
                parameters.Add("organization", organizationName);
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupByNameAndOrg", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.User result = WebUtils.DeserializeFromStream<LicenseManagerService.User>(webResponse.GetResponseStream());
                    return User.Create(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Only trustees of type ObnevioUser are requested. GetGroupsByContainer uses the same
        /// kind of filter with LocallyCreatedGroup.
        /// </summary>
        public List<User> GetUsersByContainer(int containerID)
        {
            try
            {
                // The trustee type is sent as its integer value, so the server is asked for
                // ObnevioUser trustees only.
                TrusteeType type = TrusteeType.ObnevioUser;
                NameValueCollection parameters = new NameValueCollection();
                parameters["type"] = ((int)type).ToString();
                parameters["containerid"] = containerID.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/listAllByContainer", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var users = WebUtils.DeserializeFromStream<List<LicenseManagerService.User>>(webResponse.GetResponseStream());
                    List<User> result = new List<User>();
                    foreach (var user in users)
                    {
                        result.Add(User.Create(this, user));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns every ObnevioUser trustee in the database, with no container filter.
        /// </summary>
        public List<User> GetAllUsers()
        {
            try {
                TrusteeType type = TrusteeType.ObnevioUser;
                NameValueCollection parameters = new NameValueCollection();
                parameters["type"] = ((int)type).ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/listall", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var users = WebUtils.DeserializeFromStream<List<LicenseManagerService.User>>(webResponse.GetResponseStream());
                    List<User> result = new List<User>();
                    foreach (var user in users)
                    {
                        result.Add(User.Create(this, user));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists users by posting the listing object. Zero values in the caller's parameters are
        /// replaced with defaults before the call, and those changes remain on the caller's object
        /// after it returns.
        /// </summary>
        public List<User> GetAllUsersListing(UserListingParameters userListingParams)
        {
            try
            {
                // A NegativeFlag of 0 means none was chosen; OR-ing into 0 leaves exactly the
                // LocallyImportedUser bit set. A nonzero NegativeFlag from the caller is left
                // alone and does not gain that bit.
                if (userListingParams.NegativeFlag == 0)
                {
                    userListingParams.NegativeFlag |= (int)TrusteeType.LocallyImportedUser;
                }

                // The default quirks combine three flags: show users, sort by display name and
                // show inherited application limits. A nonzero Quirks value is used exactly as
                // given.
                if (userListingParams.Quirks == 0)
                {
                    userListingParams.Quirks = (int)IdentityProviderConverter.TrusteeListingQuirks.ShowUsers | (int)IdentityProviderConverter.TrusteeListingQuirks.SortByDisplayName | (int)IdentityProviderConverter.TrusteeListingQuirks.ShowInheritedAppLimits;
                }

                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/listalluserslisting");

                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, userListingParams.Object))
                {
                    var users = WebUtils.DeserializeFromStream<List<LicenseManagerService.User>>(webResponse.GetResponseStream());
                    List<User> result = new List<User>();
                    foreach (var user in users)
                    {
                        result.Add(User.Create(this, user));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The raw-flag form of user listing: posFlag and negFlag go unchanged into the query, and
        /// no defaults are applied.
        /// </summary>
        public List<User> GetAllUsersEx(int posFlag, int negFlag)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["posflag"] = posFlag.ToString();
                parameters["negflag"] = negFlag.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/listallusersex", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var users = WebUtils.DeserializeFromStream<List<LicenseManagerService.User>>(webResponse.GetResponseStream());
                    List<User> result = new List<User>();
                    foreach (var user in users)
                    {
                        result.Add(User.Create(this, user));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Starts a server-side paged listing and returns a Guid operation token.
        /// GetUserListingPage takes a Guid of this kind as optoken, and CloseOperation takes one to
        /// end an operation.
        /// </summary>
        public Guid BeginUserListing(UserListingParameters listingParameters)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/beginuserlisting");

                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, listingParameters.Object))
                {
                    return WebUtils.DeserializeFromStream<Guid>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Fetches one page for the operation token and wraps each user on that page through
        /// User.Create.
        /// </summary>
        public List<User> GetUserListingPage(Guid opToken)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["optoken"] = opToken.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupuserlistingpage", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var users = WebUtils.DeserializeFromStream<List<LicenseManagerService.User>>(webResponse.GetResponseStream());
                    List<User> result = new List<User>();
                    foreach (var user in users)
                    {
                        result.Add(User.Create(this, user));
                    }

                    return result;
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Starts a password reset, sending the user name, organization and url in the body. It
        /// runs without a session token, so a user who is not signed in can call it. The response
        /// is not read.
        /// </summary>
        public void BeginPasswordReset(String userName, String organizationName, String url)
        {
            try
            {
                BeginPasswordResetArgs parameters = new BeginPasswordResetArgs() { OrganizationName = organizationName, Username = userName, URL = url };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/beginpasswordreset", false);
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters);
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Used for pagination in Lma user table. Can be passed from getAllUserListingParams.
        /// </summary>
        /// <param name="listingHelper">The parameters used to list the users, and the format of the returned list.</param>
        /// <returns>User Pagination including user list of the requested page, and user tables count for correct pagination.</returns>
        public UserPaginationResult GetUserPagination(TrusteeListingHelper listingHelper)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/userlistingpagination");
                // Posts the helper's ListingObject. The reply carries both the requested page and
                // the counts that the wrapper needs.
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, listingHelper.ListingObject))
                {
                    var paginationResult = WebUtils.DeserializeFromStream<LicenseManagerService.UserPaginationResult>(webResponse.GetResponseStream());
                    return new UserPaginationResult(this, paginationResult);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        // Deprecated
        public String BeginPasswordReset(String userName, String organizationName)
        {
            // Always throws NotSupportedException. The three-argument overload is the form that
            // sends a request.
            throw new NotSupportedException();
        }

        // Deprecated
        public int SendPasswordResetNotice(String token, String url)
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Completes a reset without a session token. The new password is passed through
        /// EasyEncode, while the reset token and the optional mfaCode are sent as given. The
        /// server's int code is returned.
        /// </summary>
        public int CompletePasswordReset(String token, String password, string mfaCode = null)
        {
            try
            {
                CompletePasswordResetArgs parameters = new CompletePasswordResetArgs() { Password = WebUtils.EasyEncode(password), Token = token, MfaCode = mfaCode };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/completepasswordreset", false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Asks the server to generate a password. It needs a session, because the default builder
        /// adds the token.
        /// </summary>
        public string GetRandomPassword()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/randompassword");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<System.String>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Posts the token without a session token and reads no body. The method returns nothing,
        /// so only an exception from SendRequest can report a problem to the caller.
        /// </summary>
        public void CheckTokenValid(string token)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/checktokenvalid", false);
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, token);
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Uses the same trustee lookupByID endpoint as GetUser(int) but deserializes the reply as
        /// a Group.
        /// </summary>
        public Group GetGroup(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["id"] = id.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Group result = WebUtils.DeserializeFromStream<LicenseManagerService.Group>(webResponse.GetResponseStream());
                    return new Group(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Uses the same lookupBySID endpoint as GetUser(string) but wraps the reply as a Group.
        /// </summary>
        public Group GetGroup(String sid)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["sid"] = sid;
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupBySID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Group result = WebUtils.DeserializeFromStream<LicenseManagerService.Group>(webResponse.GetResponseStream());
                    return new Group(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public Group GetCachedDirectoryGroup(String sid)
        {
            // Always throws NotSupportedException.
            throw new NotSupportedException();
        }

        public List<Group> GetGroupsByContainer(int containerID)
        {
            try
            {
                // Mirrors GetUsersByContainer but asks for LocallyCreatedGroup trustees, sent as
                // their integer type value.
                TrusteeType type = TrusteeType.LocallyCreatedGroup;
                NameValueCollection parameters = new NameValueCollection();
                parameters["type"] = ((int)type).ToString();
                parameters["containerid"] = containerID.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/listallbycontainer", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var groups = WebUtils.DeserializeFromStream<List<LicenseManagerService.Group>>(webResponse.GetResponseStream());
                    List<Group> result = new List<Group>();
                    foreach (var group in groups)
                    {
                        result.Add(new Group(this, group));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public List<Group> GetAllGroups()
        {
            try
            {
                // Returns every LocallyCreatedGroup trustee, whatever container it belongs to.
                TrusteeType type = TrusteeType.LocallyCreatedGroup;
                NameValueCollection parameters = new NameValueCollection();
                parameters["type"] = ((int)type).ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/listall", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var groups = WebUtils.DeserializeFromStream<List<LicenseManagerService.Group>>(webResponse.GetResponseStream());
                    List<Group> result = new List<Group>();
                    foreach (var group in groups)
                    {
                        result.Add(new Group(this, group));
                    }

                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one identity provider by ID and wraps it with this Database.
        /// </summary>
        public IdentityProvider GetIdentityProvider(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("id", id.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/identityprovider/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.IdentityProvider>(webResponse.GetResponseStream());
                    return new IdentityProvider(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Both the thumbprint and the provider ID go in the query to select one certificate.
        /// </summary>
        public TokenSigningCertificate GetTokenSigningCertificate(int providerID, string thumbprint)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("thumbprint", thumbprint);
                parameters.Add("providerid", providerID.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/identityprovider/lookupCertificate", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.TokenSigningCertificate>(webResponse.GetResponseStream());
                    return new TokenSigningCertificate(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The only asynchronous call in this class. Because it is an async method, a missing
        /// session or any other failure faults the returned task instead of throwing at the call
        /// site. The catch still converts the exception first. Deserialization reads the response
        /// stream synchronously after the await.
        /// </summary>
        public async Task<FederationMetadata> GetFederationMetadata(string host)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["host"] = host;
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/identityprovider/retrievefederationmetadata", parameters);
                // SendRequestAsync receives null as the body, since this is a GET.
                using (HttpWebResponse webResponse = await WebUtils.SendRequestAsync(WebUtils.HTTP_GET, uriBuilder.Uri, null))
                {
                    var result = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.FederationMetadata>(webResponse.GetResponseStream());
                    return new FederationMetadata(result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every identity provider, wrapped with this Database.
        /// </summary>
        public List<IdentityProvider> GetAllIdentityProviders()
        {
            try
            {
                List<IdentityProvider> identityProviders = new List<IdentityProvider>();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/identityprovider/listAll");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.IdentityProvider> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.IdentityProvider>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        identityProviders.Add(new IdentityProvider(this, type));
                    }

                    return identityProviders;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Turns the listing options into query flags through BuildIdentityProviderOptions. The
        /// session token and realm are then added on top.
        /// </summary>
        public List<IdentityProvider> GetIdentityProvidersByOptions(IdentityProviderListingHelper options)
        {
            try
            {
                List<IdentityProvider> identityProviders = new List<IdentityProvider>();
                NameValueCollection parameters = BuildIdentityProviderOptions(options);
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/identityprovider/listByOptions", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.IdentityProvider> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.IdentityProvider>>(webResponse.GetResponseStream());
                    foreach (var type in result)
                    {
                        identityProviders.Add(new IdentityProvider(this, type));
                    }

                    return identityProviders;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        private NameValueCollection BuildIdentityProviderOptions(IdentityProviderListingHelper options)
        {
            // Adds a parameter, always with the value "true", only for each option that is on;
            // options that are off are left out rather than sent as false. For example,
            // FederationEnabled with Types holding LDAP and SAML gives federationenabled, ldap and
            // saml. Types must not be null, because Contains is called on it.
            NameValueCollection parameters = new NameValueCollection();
            if (options.FederationEnabled)
                parameters["federationenabled"] = "true";
            if (options.IncludeCertificates)
                parameters["includecerts"] = "true";
            if (options.IncludeConfigurations)
                parameters["includeconfigs"] = "true";

            if (options.Types.Contains(IdentityProviderType.ActiveDirectory))
                parameters["activedirectory"] = "true";
            if (options.Types.Contains(IdentityProviderType.ObnevioServer))
                parameters["obnevioserver"] = "true";
            if (options.Types.Contains(IdentityProviderType.ObnevioDirectoryServer))
                parameters["obneviodirectoryserver"] = "true";
            if (options.Types.Contains(IdentityProviderType.LDAP))
                parameters["ldap"] = "true";
            if (options.Types.Contains(IdentityProviderType.SAML))
                parameters["saml"] = "true";
            return parameters;
        }

        /// <summary>
        /// Reads the database's access control entries and wraps each service entry in the LMO
        /// AccessControlEntry type.
        /// </summary>
        public List<AccessControlEntry> GetACEs()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/licdb/lookupaces");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry> aces = WebUtils.DeserializeFromStream<List<Obnevio.LicenseManager.LMO.LicenseManagerService.AccessControlEntry>>(webResponse.GetResponseStream());
                    List<AccessControlEntry> result = new List<AccessControlEntry>();
                    foreach (var ace in aces)
                    {
                        result.Add(new AccessControlEntry(ace));
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Replaces the database's access control entries through a PUT and returns the server's
        /// int code unchanged.
        /// </summary>
        public int SetACEs(List<AccessControlEntry> aces)
        {
            try
            {
                LicenseManagerService.AccessControlEntry[] array = new LicenseManagerService.AccessControlEntry[aces.Count];
                for (int i = 0; i < aces.Count; i++)
                {
                    array[i] = aces[i].ACE;
                }
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/licdb/setaces");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, aces))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one device by numeric ID.
        /// </summary>
        public Device GetDevice(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["id"] = id.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/device/lookupbyid", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Device result = WebUtils.DeserializeFromStream<LicenseManagerService.Device>(webResponse.GetResponseStream());
                    return new Device(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Sends the MAC address string unchanged as macaddress; no normalization happens on this
        /// side.
        /// </summary>
        public Device GetDevice(String mac)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["macaddress"] = mac;
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/device/lookupbymac", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Device result = WebUtils.DeserializeFromStream<LicenseManagerService.Device>(webResponse.GetResponseStream());
                    return new Device(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists the devices in one container and wraps each one.
        /// </summary>
        public List<Device> GetDevicesByContainer(int containerID)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["containerid"] = containerID.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/device/listallbycontainer", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var devices = WebUtils.DeserializeFromStream<List<LicenseManagerService.Device>>(webResponse.GetResponseStream());
                    List<Device> result = new List<Device>();
                    foreach (var device in devices)
                    {
                        result.Add(new Device(this, device));
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every device in the database.
        /// </summary>
        public List<Device> GetAllDevices()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/device/listall");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var devices = WebUtils.DeserializeFromStream<List<LicenseManagerService.Device>>(webResponse.GetResponseStream());
                    List<Device> result = new List<Device>();
                    foreach (var device in devices)
                    {
                        result.Add(new Device(this, device));
                    }
                    return result;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Starts an ADGS run on the server and closes the response without reading it.
        /// GetADGSState reports the outcome of the last run.
        /// </summary>
        public void ExecuteADGS()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/adgs/executeadgs");
                WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri).Close();
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Reads the state of the last ADGS run through a POST, copies LastAttempted and maps the
        /// integer state to ADGSResult.
        /// </summary>
        public ADGSState GetADGSState()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/adgs/getadgsstate");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<LicenseManagerService.ADGSState>(webResponse.GetResponseStream());
                    ADGSState state = new ADGSState();
                    state.LastAttempted = result.LastAttempted;
                    // 0, 1 and 2 map to Success, Fail and Running. Any other value, negative ones
                    // included, becomes Unknown instead of throwing.
                    switch (result.State)
                    {
                        case 0:
                            state.Result = ADGSResult.Success;
                            break;
                        case 1:
                            state.Result = ADGSResult.Fail;
                            break;
                        case 2:
                            state.Result = ADGSResult.Running;
                            break;
                        default:
                            state.Result = ADGSResult.Unknown;
                            break;
                    }
                    return state;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up a trustee attribute definition by its URI string.
        /// </summary>
        public AttributeDefinition GetAttributeDefinition(string uri)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["uri"] = uri;
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/propertydefinition/lookupTrusteeAttributeDefinition", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.AttributeDefinition result = WebUtils.DeserializeFromStream<LicenseManagerService.AttributeDefinition>(webResponse.GetResponseStream());
                    return new AttributeDefinition(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every trustee attribute definition, wrapped with this Database.
        /// </summary>
        public List<AttributeDefinition> GetAllAttributeDefinitions()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/propertydefinition/listAllTrusteeAttributeDefinitions");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<Obnevio.LicenseManager.LMO.LicenseManagerService.AttributeDefinition> result = WebUtils.DeserializeFromStream<List<Obnevio.LicenseManager.LMO.LicenseManagerService.AttributeDefinition>>(webResponse.GetResponseStream());
                    List<AttributeDefinition> definitions = new List<AttributeDefinition>();
                    foreach (var def in result)
                    {
                        definitions.Add(new AttributeDefinition(this, def));
                    }

                    return definitions;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up a claim definition by its URI string.
        /// </summary>
        public ClaimDefinition GetClaimDefinition(string uri)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["uri"] = uri;
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/propertydefinition/lookupClaimDefinition", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    Obnevio.LicenseManager.LMO.LicenseManagerService.ClaimDefinition result = WebUtils.DeserializeFromStream<Obnevio.LicenseManager.LMO.LicenseManagerService.ClaimDefinition>(webResponse.GetResponseStream());
                    return new ClaimDefinition(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every claim definition, wrapped with this Database.
        /// </summary>
        public List<ClaimDefinition> GetAllClaimDefinitions()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/propertydefinition/listAllClaimDefinitions");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<Obnevio.LicenseManager.LMO.LicenseManagerService.ClaimDefinition> result = WebUtils.DeserializeFromStream<List<Obnevio.LicenseManager.LMO.LicenseManagerService.ClaimDefinition>>(webResponse.GetResponseStream());
                    List<ClaimDefinition> definitions = new List<ClaimDefinition>();
                    foreach (var def in result)
                    {
                        definitions.Add(new ClaimDefinition(this, def));
                    }

                    return definitions;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one mail server by ID.
        /// </summary>
        public MailServer GetMailServer(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["id"] = id.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/mailnotification/lookupserverbyid", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.MailServer result = WebUtils.DeserializeFromStream<LicenseManagerService.MailServer>(webResponse.GetResponseStream());
                    return new MailServer(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one mail notification template by ID.
        /// </summary>
        public MailNotificationTemplate GetMailNotificationTemplate(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["id"] = id.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/mailnotification/lookuptemplatebyid", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.MailNotificationTemplate result = WebUtils.DeserializeFromStream<LicenseManagerService.MailNotificationTemplate>(webResponse.GetResponseStream());
                    return new MailNotificationTemplate(this, result);
                }
            } catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// nDaysToTrackBack goes unchanged into the query. The reply maps each license Guid to an
        /// int.
        /// </summary>
        public Dictionary<Guid, int> GetUserLicenseUsage(int nDaysToTrackBack)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["ndaystotrackback"] = nDaysToTrackBack.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/license/lookupusage", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<Dictionary<Guid, int>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Converts names between formats. The two enum values travel as integer query parameters
        /// and the names as the PUT body, and the server's list is returned as is.
        /// </summary>
        public List<String> TranslateNames(List<String> names, NameFormatType inType, NameFormatType outType)
        {
            try
            {
                int inputType = (int)inType;
                int outputType = (int)outType;
                NameValueCollection parameters = new NameValueCollection();
                parameters["inputtype"] = inputType.ToString();
                parameters["outputtype"] = outputType.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/translatenames", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, names))
                {
                    return WebUtils.DeserializeFromStream<System.Collections.Generic.List<System.String>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Requests an unsigned token for a SID through a PUT with no body. The SID travels in the
        /// query.
        /// </summary>
        public string GetUnsignedToken(String SIDString)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["sid"] = SIDString;
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/getunsignedtoken", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<System.String>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }
        
        /// <summary>
        /// Start of an overload chain: a missing hostIDs defaults to null, and a missing
        /// bIsLocalPrincipal defaults to false.
        /// </summary>
        public string GetUnsignedTokenEx(String SIDString, String identityProviderName)
        {
            return GetUnsignedTokenEx(SIDString, identityProviderName, null);
        }

        /// <summary>
        /// Adds the default of false for bIsLocalPrincipal.
        /// </summary>
        public string GetUnsignedTokenEx(String SIDString, String identityProviderName, String hostIDs)
        {
            return GetUnsignedTokenEx(SIDString, identityProviderName, hostIDs, false);
        }

        /// <summary>
        /// Optional values are left out of the query when null or empty, but islocalprincipal is
        /// always sent, as the "True" or "False" that bool.ToString produces.
        /// </summary>
        public string GetUnsignedTokenEx(String SIDString, String identityProviderName, String hostIDs, Boolean bIsLocalPrincipal)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["sid"] = SIDString;
                if (!string.IsNullOrEmpty(identityProviderName)) parameters["idpname"] = identityProviderName;
                if (!string.IsNullOrEmpty(hostIDs)) parameters["hostids"] = hostIDs;
                parameters["islocalprincipal"] = bIsLocalPrincipal.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/getunsignedtokenex", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<System.String>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public string GetUnsignedTokenEx2(GetUnsignedTokenParameters p)
        {
            try
            {
                // Copies each field of the LMO parameters into the service type and posts it as
                // the body. This is the only unsigned-token form here that can carry Claims.
                LicenseManagerService.GetUnsignedTokenParameters parameters = new LicenseManagerService.GetUnsignedTokenParameters
                {
                    Claims = p.Claims,
                    HostIDs = p.HostIDs,
                    IdentityProviderName = p.IdentityProviderName,
                    IsLocalPrincipal = p.IsLocalPrincipal,
                    SidString = p.SidString
                };
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/getunsignedtokenex2");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, parameters))
                {
                    return WebUtils.DeserializeFromStream<System.String>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Posts the users as one XML string and wraps each per-user result. The whole list is
        /// returned, whatever the individual outcomes.
        /// </summary>
        public List<UserImportResult> ImportUserList(string usersXml)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/importuserlist");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, usersXml))
                {
                    var usageErrorInfoList = WebUtils.DeserializeFromStream<List<LicenseManagerService.UserImportResult>>(webResponse.GetResponseStream());
                    List<UserImportResult> myUsageErrorInfoList = new List<UserImportResult>();
                    foreach (var info in usageErrorInfoList)
                    {
                        myUsageErrorInfoList.Add(new UserImportResult(info));
                    }

                    return myUsageErrorInfoList;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// sidOrName is always sent, while providername is added only when it is non-empty.
        /// </summary>
        public List<SidAndName> LookupNestedGroupMembership(string sidOrName, string providerName)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["sidorname"] = sidOrName;
                if (!string.IsNullOrEmpty(providerName))
                {
                    parameters["providername"] = providerName;
                }
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/lookupnestedgroupmembership", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.SidAndName> results = WebUtils.DeserializeFromStream<List<LicenseManagerService.SidAndName>>(webResponse.GetResponseStream());
                    List<SidAndName> returnResults = new List<SidAndName>();
                    foreach (var result in results)
                    {
                        returnResults.Add(new SidAndName(result));
                    }

                    return returnResults;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every mail notification template, wrapped with this Database.
        /// </summary>
        public List<MailNotificationTemplate> GetAllMailNotificationTemplates()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/mailnotification/listalltemplates");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.MailNotificationTemplate> result = WebUtils.DeserializeFromStream<List<LicenseManagerService.MailNotificationTemplate>>(webResponse.GetResponseStream());
                    List<MailNotificationTemplate> templates = new List<MailNotificationTemplate>();
                    foreach (var template in result)
                    {
                        templates.Add(new MailNotificationTemplate(this, template));
                    }

                    return templates;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Lists every mail server, wrapped with this Database.
        /// </summary>
        public List<MailServer> GetAllMailServers()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/mailnotification/listallservers");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<List<LicenseManagerService.MailServer>>(webResponse.GetResponseStream());
                    List<MailServer> mailServers = new List<MailServer>();
                    foreach (var server in result)
                    {
                        mailServers.Add(new MailServer(this, server));
                    }

                    return mailServers;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Locates any old audit records that are past the configured maximum number of days to store, and deletes them
        /// </summary>
        public void TrimAuditRecords()
        {
            // Sends a PUT with no body and reads no reply.
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/audit/trimRecords");
                WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri);
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public List<SidAndName> GetAuditOperators()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/audit/listoperators");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    // Select wraps each service SidAndName, and ToList runs that wrapping at once,
                    // so the caller gets a List rather than a lazy sequence.
                    return WebUtils.DeserializeFromStream<List<LicenseManagerService.SidAndName>>(webResponse.GetResponseStream()).Select(result => new SidAndName(result)).ToList();
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Reads the audit configuration and wraps it with this Database.
        /// </summary>
        public AuditConfig GetAuditConfig()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/audit/lookupconfig");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.AuditConfig result = WebUtils.DeserializeFromStream<LicenseManagerService.AuditConfig>(webResponse.GetResponseStream());
                    return new AuditConfig(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public EventTypeSettingsMap GetAuditEventTypeSettings()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/audit/listeventtypesettings");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    // Deserialized straight into EventTypeSettingsMap, with no wrapper.
                    return WebUtils.DeserializeFromStream<EventTypeSettingsMap>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Sends the map as the PUT body and returns the server's int.
        /// </summary>
        public int SetAuditEventTypeSettings(EventTypeSettingsMap settings)
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/audit/seteventtypesettings");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, settings))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Each service STSSettings is wrapped as a SecurityTokenService.
        /// </summary>
        public List<SecurityTokenService> GetAllSecurityTokenServices()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/sts/listAll");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    List<LicenseManagerService.STSSettings> results = WebUtils.DeserializeFromStream<List<LicenseManagerService.STSSettings>>(webResponse.GetResponseStream());
                    List<SecurityTokenService> returnResults = new List<SecurityTokenService>();
                    foreach (var result in results)
                    {
                        returnResults.Add(new SecurityTokenService(this, result));
                    }

                    return returnResults;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Looks up one STS by ID and wraps its settings.
        /// </summary>
        public SecurityTokenService GetSecurityTokenService(int id)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters["id"] = id.ToString();
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/sts/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    var result = WebUtils.DeserializeFromStream<LicenseManagerService.STSSettings>(webResponse.GetResponseStream());
                    return new SecurityTokenService(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Updates the list of showLink booleans 
        /// </summary>
        /// <param name="hostNames">Represents a list of StsHosts</param>
        public int UpdateStsHostsShowLink(List<StsHost> hostNames)
        {
            // Posts the whole list and returns the server's int unchanged.
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/sts/updatestshostsshowlink");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, hostNames))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Gets all the StsHosts for all IdentityProviders, returns a Dictionary indexed by the identityProvider
        /// </summary>
        public Dictionary<int, List<StsHost>> GetAllStsHosts()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/sts/listallstshosts");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    // Deserialized straight into the dictionary type, with no per-item wrapping.
                    return WebUtils.DeserializeFromStream<Dictionary<int, List<StsHost>>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Returns the current activity event ID as an int. GetActivityEvents accepts an event ID
        /// as its optional third argument.
        /// </summary>
        public int GetCurrentActivityEventID()
        {
            try
            {
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/activityevent/lookupCurrentID");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// The eventID travels as a query parameter, and the reply is deserialized straight into
        /// ActivityEvent.
        /// </summary>
        public ActivityEvent GetActivityEventByID(int eventID)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("eventID", eventID.ToString());
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/activityevent/lookupByID", parameters);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<ActivityEvent>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public List<ActivityEvent> GetActivityEvents(int classMask, int countLimit, int? eventID = null)
        {
            // eventID selects the endpoint: with a value, listSinceID is used; with null,
            // listByLimitAndMask is used. Both receive classMask and countLimit. For example,
            // eventID 42 adds eventID=42 and calls listSinceID.
            UriBuilder uriBuilder;

            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("classMask", classMask.ToString());
                parameters.Add("countLimit", countLimit.ToString());

                if (eventID != null)
                {
                    parameters.Add("eventID", eventID.ToString());
                    uriBuilder = GetUriBuilder("/lflicmgr/activityevent/listSinceID", parameters);
                }
                else
                {
                    uriBuilder = GetUriBuilder("/lflicmgr/activityevent/listByLimitAndMask", parameters);
                }

                // The empty list is replaced by whatever the response deserializes to.
                List<ActivityEvent> results = new List<ActivityEvent>();
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    results = WebUtils.DeserializeFromStream<List<ActivityEvent>>(webResponse.GetResponseStream());
                }
                return results;
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public ActivityEvent CreateRelicensingEvent()
        {
            try
            {
                // Creates a relicensing event on the server and returns it as deserialized.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/activityevent/createrelicensingevent");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<ActivityEvent>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public User GetSelfUser()
        {
            try
            {
                // Self-registration endpoints take no trustee parameter; the only identity in the
                // request is the session token in the query.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getselfuser");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.User result = WebUtils.DeserializeFromStream<LicenseManagerService.User>(webResponse.GetResponseStream());
                    return User.Create(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

		/// <summary>
		/// Get the AD info for the self user.
		/// </summary>
		/// <returns>ADUser info</returns>
		public ADUserInfo SelfUserGetADInfo()
		{
			try 
			{
				// The AD info is deserialized into ADUserInfo and then passed through
				// ADUserInfo.Create with this Database.
				UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getselfuseradinfo");
				using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
				{
					var adInfo = WebUtils.DeserializeFromStream<ADUserInfo>(webResponse.GetResponseStream());
					return ADUserInfo.Create(this, adInfo);
				}
			}
			catch (Exception ex) { throw Utils.ConvertLMException(ex); }
		}

        public List<UserLicense> GetSelfRegistrationLicenses()
        {
            try
            {
                // Wraps each service UserLicense through Select, and ToList materializes the
                // result.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getselfregistrationlicenses");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<LicenseManagerService.UserLicense>>(webResponse.GetResponseStream()).Select(license => new UserLicense(license)).ToList();
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public List<UserLicense> GetSelfLicensingLicenses()
        {
            try
            {
                // Same shape as GetSelfRegistrationLicenses, but it reads the self-licensing list.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getselflicensinglicenses");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<LicenseManagerService.UserLicense>>(webResponse.GetResponseStream()).Select(license => new UserLicense(license)).ToList();
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Gets a list of all licenses from AA, PA, and SRA that the user is assigned, whether directly or by inheritance
        /// </summary>
        /// <returns>Returns all licenses as UserLicense's that the user is assigned</returns>
        public List<UserLicense> GetAssignedLicenses()
        {
            try
            {
                // Wraps each license the same way as the other self-registration lists.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getassignedlicenses");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<LicenseManagerService.UserLicense>>(webResponse.GetResponseStream()).Select(license => new UserLicense(license)).ToList();
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public Container GetSelfUserContainer()
        {
            try
            {
                // Returns the container from the self-registration endpoint, wrapped with this
                // Database.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getselfusercontainer");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    LicenseManagerService.Container result = WebUtils.DeserializeFromStream<LicenseManagerService.Container>(webResponse.GetResponseStream());
                    return new Container(this, result);
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public int SetSelfRegistrationLicenses(HashSet<Guid> licenses)
        {
            try
            {
                // A HashSet is sent as the PUT body, so the request cannot hold the same Guid
                // twice.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/setselfregistrationlicenses");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, licenses))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public int SetSelfLicensingLicenses(HashSet<Guid> licenses)
        {
            try
            {
                // Same as SetSelfRegistrationLicenses, but it updates the self-licensing list.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/setselflicensinglicenses");
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri, licenses))
                {
                    return WebUtils.DeserializeFromStream<int>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

		/// <summary>
		/// Gets the Self User's Saml Mapping
		/// </summary>
		/// <returns>The Saml Assigned to the User</returns>
		public SamlMapping GetUserSamlMapping()
		{
			try
			{
				// The deserialized mapping is passed through the SamlMapping constructor before it
				// is returned.
				UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/selfregistration/getusersamlmapping");
				using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
				{
					return new SamlMapping(WebUtils.DeserializeFromStream<SamlMapping>(webResponse.GetResponseStream()));
				}
			}
			catch (Exception ex) { throw Utils.ConvertLMException(ex); }
		}

        /// <summary>
        /// Configure MFA secret on the Trustee. Must pass in a valid continuation token.
        /// </summary>
        public MfaSecretPacket ConfigureMfaSecret(String token)
        {
            try
            {
                // No session token is sent; the continuation token in the query is the only
                // credential in this request.
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("continuationtoken", token);

                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/configuremfa", parameters, false);

                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<MfaSecretPacket>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }
        /// <summary>
        /// Checks the passed-in MfaCode, and returns a valid serialized assertion if MfaCode is valid.
        /// If the mfaCode is invalid, returns a ResponseCodeException.
        /// </summary>
        public String GetSecurityTokenFromMfaToken(String token, String mfaCode)
        {
            // Exchanges a continuation token and an MFA code for a serialized assertion, then
            // makes a session of it for this instance. The steps run in order: the assertion is
            // extracted from the reply, the service session token is requested with it, and only
            // then is SessionToken replaced. A failure at any step leaves the previous session in
            // place.
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                parameters.Add("continuationtoken", token);
                parameters.Add("mfacode", mfaCode);

                // No session token is added, because this call produces one.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/gettokenfrommfasetup", parameters, false);

                string serializedAssertion;
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    serializedAssertion = WebUtils.DeserializeFromStream<String>(webResponse.GetResponseStream());
                }

                SessionToken sessionToken = new SessionToken();
                // SessionTokenFactory.GetSerializedAssertionFromRSTR extracts the assertion from
                // the reply string. SerializedToken must be set before the next line, which reads
                // it.
                sessionToken.SerializedToken = SessionTokenFactory.GetSerializedAssertionFromRSTR(serializedAssertion);
                // m_Server is used directly, so this works even though no session exists yet.
                sessionToken.Token = SessionTokenFactory.GetLMSSessionToken(m_Server, sessionToken.SerializedToken);

                // Setting the session token for this database
                this.SessionToken = sessionToken;
                return sessionToken.SerializedToken;
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }
        /// <summary>
        /// Clear out the MFA secret of either all users and groups, or just the current user's record and any inherited groups. 
        /// </summary>
        public int ClearAllMfaSecret(bool inheritedUserOnly)
        {
            try
            {
                NameValueCollection parameters = new NameValueCollection();
                // inheritedUserOnly travels as "True" or "False".
                parameters.Add("inheriteduseronly", inheritedUserOnly.ToString());

                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/trustee/clearallmfa", parameters);

                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_PUT, uriBuilder.Uri))
                {
                    // As in Detach, Success or Internal is chosen from the HTTP status alone, and
                    // the body is not read.
                    return WebUtils.IsSuccessStatusCode(webResponse.StatusCode) ? (int)LicenseDatabase.BusinessCode.Success : (int)LicenseDatabase.BusinessCode.Internal;
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        public List<string> GetLicenseFeatures()
        {
            try
            {
                // Token-free list of license feature names.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/licensemanager/getlicensefeatures", false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_GET, uriBuilder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<String>>(webResponse.GetResponseStream());
                }
            }
            catch (Exception ex) { throw Utils.ConvertLMException(ex); }
        }

        /// <summary>
        /// Asks the server to extend the current session. Only HTTP 200 counts as success; any
        /// other status, such as 204, returns false. Every exception also returns false instead of
        /// propagating. That includes the case with no session, where m_SessionToken is null when
        /// the body is built.
        /// </summary>
        public bool RefreshSession()
        {
            try
            {
                // The token goes in the body, so GetUriBuilder is told not to add it to the query.
                UriBuilder uriBuilder = GetUriBuilder("/lflicmgr/session/refreshsession", false);
                using (HttpWebResponse webResponse = WebUtils.SendRequest(WebUtils.HTTP_POST, uriBuilder.Uri, m_SessionToken.Token.Token))
                {
                    if (webResponse.StatusCode == HttpStatusCode.OK)
                        return true;
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
