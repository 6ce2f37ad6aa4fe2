using System;
using System.Collections.Generic;
using System.Net;
#if NETFX_CORE
using Windows.Web;
#endif
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// An object that encapsulates a connection to the server hosting license manager.
    /// </summary>
    public class Server : IDisposable
    {
        private string m_FQDN;

        /// <summary>
        /// The host name or the IP address of the server.
        /// </summary>
        public string FQDN
        {
            get { return m_FQDN; }
        }

        private bool m_bUseSsl;

        /// <summary>
        /// A flag indicating whether to use Ssl when connecting to Server.
        /// </summary>
        public bool UseSsl
        {
            get { return m_bUseSsl; }
        }

        public string AuthAPIFQDN { get; }

        public bool AuthAPIUseSsl { get; }

        internal Server(string fqdn, bool useSsl, string authAPIFqdn, bool authAPIUseSsl)
        {
            m_FQDN = fqdn;
            m_bUseSsl = useSsl;
            this.AuthAPIFQDN = authAPIFqdn;
            this.AuthAPIUseSsl = authAPIUseSsl;

            // Test the connection.
            this.TestConnection();
        }

        public void Dispose()
        {

        }

        protected virtual void Dispose(bool disposing)
        {

        }

        private bool TestConnection()
        {
            var builder = WebUtils.GetUriBuilder(this);
            builder.Path = "/lflicmgr/licensemanager/testConnection";

            using (HttpWebResponse response = WebUtils.SendRequest("POST", builder.Uri))
            {
                return WebUtils.DeserializeFromStream<bool>(response.GetResponseStream());
            }
        }

        /// <summary>
        /// Connects to the host of a specified name using a specified Ssl mode and tests the connection.
        /// </summary>
        /// <param name="fqdn">The host name of the server</param>
        /// <param name="bUseSsl">True to use Ssl, false otherwise</param>
        /// <param name="bUseAltBindings">No longer used. Corresponds to a legacy code path</param>
        /// <returns>Server object that encapsulates the connection to the license manager on the server</returns>
        public static Server Connect(string fqdn, bool bUseSsl, bool bUseAltBindings = false)
        {
            return Connect(fqdn, bUseSsl, null, false, false);
        }

        /// <summary>
        /// Connects to Server at the authAPIFqdn using Ssl, and licensemanager at fqdn using a specified Ssl mode and tests the connection.
        /// </summary>
        /// <param name="fqdn">The host name or IP address of the license manager server.</param>
        /// <param name="bUseSsl">Flag to use Ssl when connecting to the license manager server.</param>
        /// <param name="authAPIFqdn">The host name or IP address of the Auth API</param>
        /// <param name="authAPIUseSsl">Flag to use Ssl when connecting to the Auth API</param>
        /// <param name="bUseAltBindings">No longer used. Corresponds to a legacy code path</param>
        /// <returns>Server object that encapsulates the connection to the license manager on the server</returns>
        public static Server Connect(string fqdn, bool bUseSsl, string authAPIFqdn, bool authAPIUseSsl, bool bUseAltBindings = false)
        {
            return new Server(fqdn, bUseSsl, authAPIFqdn, authAPIUseSsl);
        }

        /// <summary>
        /// Gets the default Database object as configured on the server, if any.
        /// </summary>
        /// <exception cref="ItemNotFoundException" />
        /// <exception cref="ServerException" />
        /// <exception cref="RepositoryUnavailableException" />
        /// <exception cref="AuthenticationFailedException" />
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="HttpRequestException" />
        /// <exception cref="UnknownException" />
        /// <exception cref="OperationFailedException" />
        /// <exception cref="ProcessingRequestException"/>
        /// <exception cref="ArgumentException" />
        /// <returns>The default Database object</returns>
        public Database GetDefaultDatabase()
        {
            try
            {
                var builder = WebUtils.GetUriBuilder(this);
                builder.Path = "/lflicmgr/licdb/lookupDefault";

                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri))
                {
                    var responseDb = WebUtils.DeserializeFromStream<LicenseManagerService.LicenseDatabase>(response.GetResponseStream());
                    return new Database { Server = this, LicenseDatabase = responseDb };
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets a Database object from a given realm name as configured on the server.
        /// </summary>
        /// <exception cref="ItemNotFoundException" />
        /// <exception cref="ServerException" />
        /// <exception cref="RepositoryUnavailableException" />
        /// <exception cref="AuthenticationFailedException" />
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="HttpRequestException" />
        /// <exception cref="UnknownException" />
        /// <exception cref="OperationFailedException" />
        /// <exception cref="ProcessingRequestException"/>
        /// <exception cref="ArgumentException" />
        /// <returns>A Database object belonging to the specified realm</returns>
        public Database GetDatabaseByRealmName(string realmName)
        {
            try
            {
                var builder = WebUtils.GetUriBuilder(this);
                builder.Path = "/lflicmgr/licdb/lookupByRealmName";
                var queryString = System.Web.HttpUtility.ParseQueryString(builder.Query);
                queryString["licensedatabase"] = realmName;
                builder.Query = queryString.ToString();

                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri))
                {
                    var responseDb = WebUtils.DeserializeFromStream<LicenseManagerService.LicenseDatabase>(response.GetResponseStream());
                    return new Database { Server = this, LicenseDatabase = responseDb };
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets the List of all databases as configured on the server.
        /// </summary>
        /// <exception cref="ItemNotFoundException" />
        /// <exception cref="ServerException" />
        /// <exception cref="RepositoryUnavailableException" />
        /// <exception cref="AuthenticationFailedException" />
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="HttpRequestException" />
        /// <exception cref="UnknownException" />
        /// <exception cref="OperationFailedException" />
        /// <exception cref="ProcessingRequestException"/>
        /// <exception cref="ArgumentException" />
        /// <returns>A List of Database objects</returns>
        public List<Database> GetAllDatabases()
        {
            try
            {
                var builder = WebUtils.GetUriBuilder(this);
                builder.Path = "/lflicmgr/licdb/listall";

                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri))
                {
                    var responseDBList = WebUtils.DeserializeFromStream<List<LicenseManagerService.LicenseDatabase>>(response.GetResponseStream());
                    List<Database> returnList = new List<Database>();
                    foreach (LicenseManagerService.LicenseDatabase db in responseDBList)
                    {
                        Database d = new Database();
                        d.Server = this;
                        d.LicenseDatabase = db;
                        returnList.Add(d);
                    }
                    return returnList;
                }

            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets the Database object corresponding to the given realm name as configured on the server, if any.
        /// </summary>
        /// <param name="realmName">The database realm name</param>
        /// <exception cref="ItemNotFoundException" />
        /// <exception cref="ServerException" />
        /// <exception cref="RepositoryUnavailableException" />
        /// <exception cref="AuthenticationFailedException" />
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="HttpRequestException" />
        /// <exception cref="UnknownException" />
        /// <exception cref="OperationFailedException" />
        /// <exception cref="ProcessingRequestException"/>
        /// <exception cref="ArgumentException" />
        /// <returns>The Database object corresponding to the given realm name</returns>
        public Database GetDatabaseConfiguration(string realmName)
        {
            try
            {
                var builder = WebUtils.GetUriBuilder(this);
                builder.Path = "/lflicmgr/licdb/lookupconfiguration";
                var queryString = System.Web.HttpUtility.ParseQueryString(builder.Query);
                queryString["realmname"] = realmName;
                builder.Query = queryString.ToString();

                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri))
                {
                    var db = WebUtils.DeserializeFromStream<LicenseManagerService.LicenseDatabase>(response.GetResponseStream());
                    return new Database { LicenseDatabase = db, Server = this };
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Gets the List of features currently enabled on the server.
        /// </summary>
        /// <exception cref="ItemNotFoundException" />
        /// <exception cref="ServerException" />
        /// <exception cref="RepositoryUnavailableException" />
        /// <exception cref="AuthenticationFailedException" />
        /// <exception cref="UnauthorizedAccessException" />
        /// <exception cref="HttpRequestException" />
        /// <exception cref="UnknownException" />
        /// <exception cref="OperationFailedException" />
        /// <exception cref="ProcessingRequestException"/>
        /// <exception cref="ArgumentException" />
        /// <returns>A list of operation code(s)</returns>
        public List<string> GetFeatureEnabled()
        {
            try
            {
                var builder = WebUtils.GetUriBuilder(this);
                builder.Path = "/lflicmgr/licensemanager/getfeatureenabled";

                using (HttpWebResponse response = WebUtils.SendRequest("GET", builder.Uri))
                {
                    return WebUtils.DeserializeFromStream<List<string>>(response.GetResponseStream());
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }
    }
}
