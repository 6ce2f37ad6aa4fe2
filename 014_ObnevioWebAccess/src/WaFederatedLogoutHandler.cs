namespace Obnevio.WebAccess
{
#region Usages


using System.Web;
using Obnevio.WebAccess.Common.Util;

#endregion


/// <summary>
/// Signs the user out after a federated logout by clearing server-side session state and the
/// session cookie, so the next visit gets a new session.
/// </summary>
public class WaFederatedLogoutHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
{

    public bool IsReusable
    {
        get
        {
            // Reuse is allowed because the handler keeps no per-request fields.
            return true;
        }
    }

    public void ProcessRequest(HttpContext context)
    {
        // Clean up the session (this would also generally happen at session timeout)
        Global.CleanUpSession(context.Session.SessionID);

        // Clear out the session cookie so a subsequent session will not be linked to the prior session
        HttpCookieFactory.DeleteCookie(context.Request, context.Response, HttpCookieFactory.AspNetSessionCookieName);
    }
}
}
