/*
 * When a WS-Federation authentication module is present, this page reads the repository from the
 * query string and builds a redirect address from the request's own parameters. It then tries
 * automatic logon, as SSO when configured, through the session's connection manager, and finally
 * redirects the browser to that address. A failed logon is only logged. An exception goes to the
 * error page under SSO, or back to the redirect address with an error parameter otherwise. Without
 * the module, the browser is sent to the application root.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.IdentityModel.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.LFDS
{
    /// <summary>
    /// Maintains automatic login via sso for Obnevio.
    /// </summary>
    public class Login : ExpiringPage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        /// <summary>
        /// Check if sso is enabled.  If so, connect to repository automatically or redirect to the Obnevio Directory Server
        /// login screen.
        /// </summary>
        /// <param name="e">Args</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                //check of SSO is available
                if (FederatedAuthentication.WSFederationAuthenticationModule != null)
                {
                    String db = Request.QueryString["repo"];

                    // "repo" takes precedence; "db" is read only when "repo" is missing or empty.
                    if (String.IsNullOrEmpty(db))
                    {
                        db = Request.QueryString["db"];
                    }

                    string docId = Request.QueryString["docid"];
                    string destPage = Request.QueryString["destPage"];

                    // Only the leading slash stays literal and the rest is URL-encoded, so
                    // "/a/b.aspx" becomes "/" followed by "a%2fb.aspx".
                    if (!String.IsNullOrEmpty(destPage) && destPage[0] == '/')
                    {
                        destPage = "/" + HttpUtility.UrlEncode(destPage.Substring(1));
                    }
                    else
                    {
                        // UrlEncode returns null for null input, so a missing destPage stays empty
                        // and the Browse.aspx branch below is taken.
                        destPage = HttpUtility.UrlEncode(destPage);
                    }

                    // Every current query parameter, such as repo, db and docid, is re-serialized
                    // by ToString and carried on to the target page.
                    NameValueCollection urlParameters = System.Web.HttpUtility.ParseQueryString(Request.Url.Query);
                    string redirectUrl = Request.ApplicationPath;
                    
                    if (String.IsNullOrEmpty(destPage))
                    {
                        // Trimming avoids a doubled slash: an ApplicationPath of "/" gives
                        // "/Browse.aspx?repo=X", and "/wa" gives "/wa/Browse.aspx?repo=X".
                        redirectUrl = redirectUrl.TrimEnd('/') + "/Browse.aspx?" + urlParameters.ToString();
                    }
                    else
                    {
                        // destPage is dropped so the target does not receive its own address back
                        // as a parameter.
                        urlParameters.Remove("destPage");
                        redirectUrl = (destPage[0] == '/' ? redirectUrl.TrimEnd('/') : redirectUrl) + destPage + "?" + urlParameters.ToString();
                    }

                    //validate repositoryname
                    if (String.IsNullOrEmpty(db))
                    {
                        // With no repository named, the page returns without redirecting anywhere.
                        return;
                    }

                    //get the connection manager...
                    ConnectionManager connMgr = ConnectionManager.GetConnectionManager(HttpContext.Current.Session);

                    //login. retry if password has expired... 
                    WARepository repo = connMgr.GetRepositoryByName(db, false);
                    IRepositoryCredentials repoReg = repo.RepoReg;

                    IConfiguration config = WAConfigHelper.GetConfiguration();

                    try
                    {

                        bool isSSO = (config.LFDSSettings.UseSSO) ? true : false;

                        // A false result is only logged; control still reaches the final redirect.
                        if (!connMgr.AutoLogon(db, this.Context, isSSO, null))
                        {
                            Common.Logger.LogMessage(Common.Logger.LogLevel.Debug, "Login with Obnevio Directory Server failed. Repository: {0}", repo.Name);
                        }
                    }
                    catch (Exception err)
                    {
                        Common.Logger.LogCriticalException(err);

                        // Under SSO the request is transferred to the error page, and an
                        // AccessDeniedException adds offerLogout=true.
                        if (config.LFDSSettings.UseSSO)
                        {
                            if (err is AccessDeniedException)
                            {
                                this.Server.Transfer("~/Error.aspx?err=" + err.Message + "&offerLogout=true");
                            }
                            else
                            {
                                this.Server.Transfer("~/Error.aspx?err=" + err.Message);
                            }
                        }
                        else
                        {
                            // The redirect address always already contains '?', so "&error="
                            // appends one more query parameter.
                            this.Response.Redirect(redirectUrl + "&error=" + err.Message);
                        }
                    }

                    this.Response.Redirect(redirectUrl);
                }
                else
                {
                    // Without the federation module, no logon is attempted.
                    this.Response.Redirect(Request.ApplicationPath);
                }
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);

                throw;
            }
        }
    }
}
