using System;
using System.Web;
using System.Web.SessionState;
using System.IdentityModel.Services;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;
using Contracts.WebAccess;
using System.Collections.Generic;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Exposes a service-oriented interface for managing repository connections
    /// </summary>
    public class RepositoryServiceW : BaseWAIHttpHandler, IRequiresSessionState, IRepositoryServiceW
    {
        [WAWebMethod]
        public string Logout(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            return LogoutHelper(repoName);
        }

        [WAWebMethod]
        public string LogoutAll()
        {
            CallTracer.GetCallTracer().TraceMethod();

            // Each repository's logout and abandon step is isolated, so one failure is logged and
            // the loop moves on to the rest.
            try
            {
                // All all connections that are being used by this session. Note that we still do allow the logouts even if application is paused
                // this is so that users can sign out even if the Administrator switched some connections into a paused state. This is because
                // pausing might be used by administrators to gain sole access to a database.
                List<WARepository> allLoggedInRepos = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetAllLoggedInRepos();
                // The result is the first non-empty URL any repository returns. Later URLs are
                // ignored, so the order of the list decides which one the client gets.
                string result = "";
                foreach (WARepository repo in allLoggedInRepos)
                {
                    try
                    {
                        string potentialResult = LogoutHelper(repo.Name);
                        if (String.IsNullOrEmpty(result))
                        {
                            result = potentialResult;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }

                    try
                    {
                        // clean up the connections
                        WebAccessSession.AbandonSession(repo.WebStorage, repo.GetLongPollMessageQueue());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
                try
                {
                    // This final whole-session logout runs even when some repositories failed
                    // above, so the server-side pool entry is always requested to be removed.
                    WebAccessSession.LogoutSession(context.Session.SessionID, null);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Signs the session out of one repository and returns the URL the client should go to
        /// next, or an empty string if there is none. The session is torn down only when this is
        /// the last connected repository. Any failure that escapes the inner handlers is rethrown
        /// in standardized form.
        /// </summary>
        private string LogoutHelper(string repoName)
        {
            try
            {
                HttpContext currentContext = HttpContext.Current;

                // Before we do anything, we need to clear the authentication cookies.
                try
                {
                    // Each of the three cookie clears has its own try block, so a failure on one
                    // cookie still lets the other two be cleared and the disconnect go ahead.
                    // Cookie names use the upper-cased repository name, so "repo1" and "REPO1" map
                    // to the same cookie.
                    HttpCookie cookieA = HttpCookieFactory.GetCookie(context.Request, "AuthCode-" + repoName.ToUpper(), null, true);
                    currentContext.Response.SetCookie(cookieA);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                try
                {
                    HttpCookie cookieB = HttpCookieFactory.GetCookie(context.Request, "SysManagerAuthCode-" + repoName.ToUpper(), null, true);
                    currentContext.Response.SetCookie(cookieB);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                try
                {
                    // set the cookie's expiration date to an earlier date, otherwise the cookie will stick around
                    HttpContext.Current.Response.SetCookie(HttpCookieFactory.GetCookie(currentContext.Request, "AuthType-" + repoName.ToUpper(), null, true));
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }

                // Lets grab all connections. If there's more than one connection active
                // in the session, we have to attempt to save the rest.
                ConnectionManager cm = ConnectionManager.GetConnectionManager(context.Session);
                // The count is taken before Disconnect so it still includes this repository. A
                // value of 1 means this is the last connection, and the session-wide cleanup below
                // depends on that.
                int connectedReposCount = cm.ConnectedRepositoryCount();

                // We need to clear the WOPI locks held for this repository
                cm.ClearWopiLocks(repoName);

                cm.Disconnect(repoName);

                // The repository object is fetched after Disconnect. Only the last-connection
                // branch uses it, where it supplies storage and the message queue to
                // AbandonSession.
                WARepository repo = cm.GetRepositoryByName(repoName, false); // passing in false makes us get the repository directly, rather than the server

                // While other connections remain, only this repository's entry is dropped from the
                // server session pool. Passing null instead would log out the whole session.
                if (connectedReposCount > 1)
                {
                    // make sure the session gets removed from the sessionPool on the server. This
                    // is a repo-less action that just frees up server memory.
                    WebAccessSession.LogoutSession(context.Session.SessionID, repoName);
                }
                else
                {
                    // make sure the session gets removed from the sessionPool on the server. This
                    // is a repo-less action that just frees up server memory.
                    WebAccessSession.LogoutSession(context.Session.SessionID, null);

                    // Right about now the user's session may expire
                    // clean up the connections
                    try
                    {
                        WebAccessSession.AbandonSession(repo.WebStorage, repo.GetLongPollMessageQueue());
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }

                // Get the either the configured or session custom login page from the session cache and reset it.
                string customLoginPage = "";
                try
                {
                    // The custom login page is one-shot: it is read and then cleared from the
                    // cached session info, so a later logout in the same session gets an empty
                    // string unless the page is set again.
                    WebAccessSessionInfo cachedSessionInfo = WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);
                    string customLoginPageConfigured = cachedSessionInfo.CustomLoginPage;
                    if (!String.IsNullOrEmpty(customLoginPageConfigured))
                    {
                        customLoginPage = customLoginPageConfigured;
                        cachedSessionInfo.CustomLoginPage = "";
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }

                // if we are the last connection, then destroy ourselves; this mechanism federated with SSO works because destroying the session will result in the SAML cookie getting deleted so
                // that when you navigate to Home.aspx, you will get forced to re-authenticate to SSO IDP
                if (connectedReposCount <= 1)
                {
                    // destroy the ASP.NET session - call this last after the other stuff cleans up
                    // most of the clean up code requires the "AspNetSessionCookie", so we call DestroySession at end
                    HttpCookieFactory.DeleteCookie(currentContext.Request, currentContext.Response, HttpCookieFactory.AspNetSessionCookieName);

                    // make sure the federated auth session gets cleared
                    WSFederationAuthenticationModule fam = System.IdentityModel.Services.FederatedAuthentication.WSFederationAuthenticationModule;
                    IConfiguration configuration = WAConfigHelper.GetConfiguration();
                    bool useSSO = false;
                    if (configuration.LFDSSettings != null)
                    {
                        useSSO = configuration.LFDSSettings.Enabled;
                    }

                    // In cloud mode the federation sign-out URL is always used, whatever the SSO
                    // setting. Note that fam is dereferenced for the issuer even in cloud mode.
                    // The sign-out URL replaces any custom login page found above.
                    if ((CloudMode) || ((fam != null) && useSSO))
                    {
                        // realm is null for cloud mode
                        string realm = CloudMode ? null : fam.Realm;
                        customLoginPage = WSFederationAuthenticationModule.GetFederationPassiveSignOutUrl(fam.Issuer, realm, null);

                        // Make sure the session cookie gets destroyed
                        SessionAuthenticationModule sam = System.IdentityModel.Services.FederatedAuthentication.SessionAuthenticationModule;
                        // The session token cookie is deleted only when a token is present on the
                        // current context.
                        if ((sam != null) && (sam.ContextSessionSecurityToken != null))
                        {
                            sam.DeleteSessionTokenCookie();
                        }
                    }
                }
                // An empty string tells the caller there is no page to redirect to.
                return customLoginPage;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }


        /// <summary>
        /// is evaluated by the keepalive timer on the client to keep the session alive; also
        /// importantly it serves as a means of detecting sessions that have expired so that
        /// we can display a login or relogin dialog, instead of throwing nasty 500 errors
        /// </summary>
        [WAWebMethod]
        public int SessionKeepalive(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                // 1.) the call to GetRepositoryHelper() below will throw an exception across the
                // network if the session has expired

                // 2.) if the repository connection has dropped (e.g. connection pool expired failover
                // connections), then a disconnected exception will be thrown, which allows us to
                // to prompt the user to relogin (which is plural due to the possible failover)

                WARepository repo = ConnectionManager.GetRepositoryHelper(this.WASession, repoName);
                // Calls into the session and connection can throw; any exception is standardized
                // and sent to the client, which treats it as the cue to prompt for sign-in again.
                repo.CheckConnected();

                // ping the DRIT to see that it's up
                WebtoolsHelpers.PingSecurityToken(repo.PluginSecurityToken);

                // The value returned is the session idle time, not a repository value.
                return WebAccessSession.GetSessionIdleTime(context.Session.SessionID);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void SessionPing()
        {
            CallTracer.GetCallTracer().TraceMethod();
        }

        /// <summary>
        /// gets the number of connected repositories
        /// </summary>
        [WAWebMethod]
        public RepositoryConnectionInfo GetConnectedRepositoryInfo()
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                List<WARepository> allLoggedInRepos = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetAllLoggedInRepos();
                RepositoryConnectionInfo repositoryConnectionInfo = new RepositoryConnectionInfo();
                repositoryConnectionInfo.ConnectedRepositoryCount = allLoggedInRepos.Count;
                // Individual sign-out is allowed by default. Cloud mode turns it off, and so does
                // SSO through directory settings, because in both cases signing out has to end
                // every connection at once.
                repositoryConnectionInfo.AllowIndividualSignOut = true;
                if (CloudMode)
                {
                    repositoryConnectionInfo.AllowIndividualSignOut = false;
                }
                IConfiguration configuration = WAConfigHelper.GetConfiguration();
                if (configuration.LFDSSettings != null && configuration.LFDSSettings.Enabled && configuration.LFDSSettings.UseSSO)
                {
                    repositoryConnectionInfo.AllowIndividualSignOut = false;
                }

                return repositoryConnectionInfo;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        /// <summary>
        /// This is evaluated once per process when the type is first used, so a change of operation
        /// mode takes effect only after a restart.
        /// </summary>
        private static bool CloudMode = OperationMode.Mode == Mode.Cloud;
    }
}
