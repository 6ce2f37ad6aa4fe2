/*
 * HTTP handler for federated sign-out. Logout removes the session token cookie and builds the
 * provider's sign-out URL. ProcessRequest redirects to that URL, or to default.aspx when there is
 * no federation module.
 */
using System;
using System.Web;
using Microsoft.IdentityModel.Web;

namespace WebAuditReport
{
    public class FederatedLogout : IHttpHandler
    {
        /// <summary>
        /// The handler keeps no per-request state, so ASP.NET may reuse one instance.
        /// </summary>
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            // Response.Redirect ends the request by raising ThreadAbortException, which is caught
            // and ignored. Any other failure is only logged through ErrorPage.Log, with no
            // redirect.
            try
            {
                string url = Logout(context);
                if (url == null)
                {
                    // fallback place
                    context.Response.Redirect("default.aspx");
                }
                else
                {
                    context.Response.Redirect(url);
                }
            }
            catch (System.Threading.ThreadAbortException)
            {
                //pass
            }
            catch (Exception e)
            {
                WebAuditConfig.ErrorPage.Log(e);
            }
        }

        /// <summary>
        /// Log out if identity provider is federated.
        /// </summary>
        /// <returns>redirection URL for log out, or null if no identity provider is defined</returns>
        public string Logout(HttpContext context)
        {
            WSFederationAuthenticationModule federationModule = FederatedAuthentication.WSFederationAuthenticationModule;
            if (federationModule != null)
            {
                HttpRequest request = context.Request;
                string realm = null;
                // With a null realm and a null reply URL, the sign-out URL is built from the
                // module's issuer alone.
                var url = WSFederationAuthenticationModule.GetFederationPassiveSignOutUrl(federationModule.Issuer, realm, null);
                var sam = FederatedAuthentication.SessionAuthenticationModule;
                if (sam != null)
                {
                    // Removes the local session token cookie; without a session module this step
                    // is skipped and only the URL is returned.
                    sam.DeleteSessionTokenCookie();
                }
                return url;
            }
            else
            {
                // not logged in through an identity provider
                return null;
            }
        }
    }
}
