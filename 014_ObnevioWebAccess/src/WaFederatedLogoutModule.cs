using System.Web;
using Obnevio.DistributedProcessing.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// An IHttpModule that will handle logouts.
    /// </summary>
    public class WaFederatedLogoutModule : Web.Util.FederatedAuthentication.FederatedLogoutModule
    {
        /// <summary>
        /// Cleans up a session and deletes the session cookie.
        /// </summary>
        /// <param name="sessionID">The session id to clean up.</param>
        protected override void DoCleanup(string sessionID)
        {
            // Clears server-side data for the session, then deletes the ASP.NET session cookie so
            // the browser stops sending the old id.
            Global.CleanUpSession(sessionID);

            HttpCookieFactory.DeleteCookie(HttpContext.Current.Request, HttpContext.Current.Response, HttpCookieFactory.AspNetSessionCookieName);
        }
    }
}
