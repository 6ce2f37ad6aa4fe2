using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Collections.Specialized;
#if NETFX_CORE
using Windows.Web;
#endif

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// A Management Object that represents a SecurityTokenService.
    /// </summary>
    public class SecurityTokenService
    {
        private Database m_Database;

        /// <summary>
        /// The object responsible for communicating with the server and databases.
        /// </summary>
        public Database Database
        {
            get { return m_Database; }
        }

        /// <summary>
        /// ID of the security token service assigned upon registering, read-only.
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// Display name of the security token service, read/write.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// SAML endpoint of the security token service, read/write.
        /// </summary>
        public string SamlEndpoint { get; set; }

        /// <summary>
        /// SAML IdP discovery endpoint of the security token service, read/write.
        /// </summary>
        public string SamlIdpDiscoveryEndpoint { get; set; }

        /// <summary>
        /// SAML single logout endpoint of the security token service, read/write.
        /// </summary>
        public string SamlSingleLogoutEndpoint { get; set; }

        /// <summary>
        /// List of host aliases that this security token service serves as the identity provider for, read/write.
        /// </summary>
        public List<string> HostAliases { get; set; }

        internal SecurityTokenService(Database database)
        {
            m_Database = database;
        }
        internal SecurityTokenService(Database database, LicenseManagerService.STSSettings settings)
        {
            m_Database = database;
            this.ID = settings.ID;
            this.DisplayName = settings.DisplayName;
            this.SamlEndpoint = settings.SamlEndpoint;
            this.SamlIdpDiscoveryEndpoint = settings.SamlIdpDiscoveryEndpoint;
            this.SamlSingleLogoutEndpoint = settings.SamlSingleLogoutEndpoint;
            if (settings.HostAliases != null)
            {
                this.HostAliases = settings.HostAliases.ToList();
            }
        }

        private LicenseManagerService.STSSettings CreateNewSTSSettings()
        {
            var newSettings = new LicenseManagerService.STSSettings();
            newSettings.DisplayName = this.DisplayName;
            newSettings.ID = this.ID;
            newSettings.SamlEndpoint = this.SamlEndpoint;
            newSettings.SamlIdpDiscoveryEndpoint = this.SamlIdpDiscoveryEndpoint;
            newSettings.SamlSingleLogoutEndpoint = this.SamlSingleLogoutEndpoint;
            if (this.HostAliases != null)
            {
                newSettings.HostAliases = this.HostAliases.ToArray();
            }
            return newSettings;
        }

        /// <summary>
        /// Creates an uninitialized security token service. To initialize it call Register() after setting the parameters or ID and Update() methods after updating the parameters.
        /// </summary>
        /// <param name="database"></param>
        /// <returns>SecurityTokenService object</returns>
        public static SecurityTokenService Create(Database database)
        {
            return new SecurityTokenService(database);
        }

        /// <summary>
        /// Registers the STS with the license manager and stores the ID assigned to it.
        /// </summary>
        /// <returns>a value that indicates if the operation was carried out successfully.</returns>
        public int Register()
        {
            try
            {
                var newSTSSettings = this.CreateNewSTSSettings();
                var builder = this.m_Database.GetUriBuilder("/lflicmgr/sts/register", null, true);
                using (HttpWebResponse response = WebUtils.SendRequest("POST", builder.Uri, newSTSSettings))
                {
                    this.ID = WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }

        }

        /// <summary>
        /// Unregisters the STS. If the server does not report success the return value will indicate that it failed.
        /// </summary>
        /// <returns>a value that indicates if the operation was carried out successfully.</returns>
        public int Unregister()
        {
            try
            {
                NameValueCollection nvc = new NameValueCollection();
                nvc["id"] = this.ID.ToString();
                var builder = this.m_Database.GetUriBuilder("/lflicmgr/sts/unregister", nvc, true);
                using (HttpWebResponse response = WebUtils.SendRequest("DELETE", builder.Uri))
                {
                    if (!WebUtils.IsSuccessStatusCode(response.StatusCode))
                    {
                        return -1;
                    }
                    return 0;
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }

        /// <summary>
        /// Updates an existing STS. The return value is the one reported by the server for the update.
        /// </summary>
        /// <returns>a value that indicates if the operation was carried out successfully.</returns>
        public int Update()
        {
            try
            {
                var updatedSTSSettings = this.CreateNewSTSSettings();
                NameValueCollection nvc = new NameValueCollection();
                nvc["id"] = this.ID.ToString();
                var builder = this.m_Database.GetUriBuilder("/lflicmgr/sts/update", nvc, true); ;

                using (HttpWebResponse response = WebUtils.SendRequest("PUT", builder.Uri, updatedSTSSettings))
                {
                    return WebUtils.DeserializeFromStream<int>(response.GetResponseStream());
                }
            }
            catch (System.Exception ex)
            {
                throw Utils.ConvertLMException(ex);
            }
        }
    }
}
