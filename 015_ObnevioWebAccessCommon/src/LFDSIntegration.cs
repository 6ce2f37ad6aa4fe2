/*
 * Static helpers that tie the WS-Federation setup to LFDS. They set issuer, realm and home realm,
 * register the license's token signing key, point the identity service at the license server, and
 * switch the web.config authentication mode between None and Windows. The federation helpers act
 * only when the WS-Federation module is present, and they log exceptions rather than throw.
 */
using Obnevio.IdentityModel;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Configuration;
using System.IdentityModel.Configuration;
using System.IdentityModel.Services;
using System.IdentityModel.Services.Configuration;
using System.Security.Cryptography;
using System.Web;
using System.Web.Configuration;

namespace Obnevio.WebAccess.Common
{
    public class LFDSIntegration
    {
        public static LFIdentityService IdentityService
        {
            get
            {
                // Each access re-reads LicenseManagerSettings from the current configuration and
                // copies its alternative-service flag onto the instance, so a changed setting
                // applies on the next access.
                LFIdentityService service = LFDSIdentityService.DefaultInstance;
                service.UseAltService = WAConfigHelper.GetConfiguration().LicenseManagerSettings.UseAlternativeLicenseManagerService;
                return service;
            }
        }

        /// <summary>
        /// Configures the issuer and realm for Federated Authentication
        /// </summary>
        /// <param name="issuer"> The new issuer</param>
        /// <param name="realm"> The new realm </param>
        public static void SetLFDSConfigurations(string issuer, string realm)
        {
            Uri result;

            // An invalid issuer or realm aborts with an informational log entry and leaves the
            // federation configuration untouched.
            if (string.IsNullOrEmpty(issuer) || !Uri.TryCreate(issuer, UriKind.Absolute, out result))
            {
                Logger.LogMessage(Logger.LogLevel.Informational, "Federated Authentication Issuer not a valid URL.");
                return;
            }

            if (!issuer.EndsWith("/"))
            {
                issuer += "/";
            }

            if (string.IsNullOrEmpty(realm) || !Uri.TryCreate(realm, UriKind.Absolute, out result))
            {
                Logger.LogMessage(Logger.LogLevel.Informational, "Federated Authentication Realm not a valid URL.");
                return;
            }

            if (!realm.EndsWith("/"))
            {
                realm += "/";
            }

            // Without a registered WS-Federation module there is nothing to configure, and the
            // method returns silently.
            if (FederatedAuthentication.WSFederationAuthenticationModule != null)
            {
                try
                {
                    WsFederationConfiguration config = FederatedAuthentication.FederationConfiguration.WsFederationConfiguration;
                    if (config != null)
                    {
                        config.Issuer = issuer;
                        config.Realm = realm;
                        config.PassiveRedirectEnabled = true;

                        // An explicit LFDSLicenseDatabase app setting overrides the realm from the
                        // license; a setting of "Main" yields the home realm
                        // urn:obnevio:lfdsdb:Main.
                        string dbName = ConfigurationManager.AppSettings["LFDSLicenseDatabase"];
                        if (string.IsNullOrEmpty(dbName))
                        {
                            dbName = License.GetLicense().LFDSRealm;
                        }
                        // Home realm takes the form urn:obnevio:lfdsdb:<name>.
                        config.HomeRealm = "urn:obnevio:lfdsdb:" + dbName;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed, so callers get no signal that the
                    // configuration was not applied.
                    Logger.LogCriticalException(ex);
                }
            }
        }

        public static void AddLFDSSigningKeyFromLicenseFile()
        {
            if (FederatedAuthentication.WSFederationAuthenticationModule != null)
            {
                try
                {
                    byte[] key = License.GetLicense().TokenSigningKey;
                    RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
                    // The license key is a CSP blob; the resulting RSA provider is added as a
                    // trusted signing key through IdentityService, which also applies the
                    // alternative-service flag.
                    provider.ImportCspBlob(key);
                    LFDSIntegration.IdentityService.AddTrustedSigningKey(provider);
                }
                catch (Exception ex)
                {
                    Logger.LogCriticalException(ex);
                }
            }
        }

        public static void SetLFDSSessionSecurityCache()
        {
            if (FederatedAuthentication.WSFederationAuthenticationModule != null)
            {
                try
                {
                    License license = License.GetLicense();
                    // Written as server:port, so a server "licsrv" listening on 5049 gives
                    // "licsrv:5049".
                    IdentityService.IdentityProvider = license.LicenseServer + ":" + license.LicenseServerListeningPort;
                }
                catch (Exception ex)
                {
                    Logger.LogCriticalException(ex);
                }
            }
        }

        public static void DisableLFDSConfigurations()
        {
            System.Configuration.Configuration configuration = WebConfigurationManager.OpenWebConfiguration("~");
            System.Web.Configuration.AuthenticationSection authenticationParameters =
                (configuration.GetSectionGroup("system.web") as SystemWebSectionGroup).Authentication;

            // Saving rewrites web.config, which ASP.NET answers by restarting the application, so
            // the file is saved only when the mode actually changes.
            if (authenticationParameters.Mode != AuthenticationMode.Windows) // Call only if necessary
            {
                authenticationParameters.Mode = AuthenticationMode.Windows;
                configuration.Save();
            }

            // The federation session cookie is removed from the response, given an expiry ten days
            // back and a null value, and then set again so the browser discards it. This part
            // reads HttpContext.Current and needs a live request.
            CookieHandler cookieHandler = FederatedAuthentication.FederationConfiguration.CookieHandler;
            if (cookieHandler != null)
            {
                string cookieName = cookieHandler.Name;
                HttpCookie cookie = System.Web.HttpContext.Current.Request.Cookies[cookieName];
                if (cookieHandler != null && cookie != null)
                {
                    System.Web.HttpContext.Current.Response.Cookies.Remove(cookieName);
                    cookie.Expires = DateTime.Now.AddDays(-10);
                    cookie.Value = null;
                    System.Web.HttpContext.Current.Response.SetCookie(cookie);
                }
            }
        }

        // Called upon reset of LFDSSettings.Enabled
        public static void EnableLFDSConfigurations()
        {
            System.Configuration.Configuration configuration = WebConfigurationManager.OpenWebConfiguration("~");
            System.Web.Configuration.AuthenticationSection authenticationParameters =
                (configuration.GetSectionGroup("system.web") as SystemWebSectionGroup).Authentication;

            // Mirrors the disable path: the mode becomes None, and web.config is saved only when
            // the mode differs.
            if (authenticationParameters.Mode != AuthenticationMode.None) // Call only if necessary
            {
                authenticationParameters.Mode = AuthenticationMode.None;
                configuration.Save();
            }
        }
    }
}
