using System;
using System.Web;

namespace Web.Util.FederatedAuthentication
{
    /// <summary>
    /// Handles the sign-out clean-up message of a federated sign-in (WS-Federation
    /// "wa=wsignoutcleanup1.0", sent by the identity provider when the user signs out there): the
    /// application's own state of the current session is cleaned up by DoCleanup.
    /// </summary>
    public abstract class FederatedLogoutModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.PostAcquireRequestState += (sender, e) =>
            {
                HttpContext httpContext = ((HttpApplication)sender).Context;
                if (httpContext.Session != null && IsSignOutCleanupRequest(httpContext.Request))
                {
                    DoCleanup(httpContext.Session.SessionID);
                }
            };
        }

        /// <summary>True for a WS-Federation sign-out clean-up request.</summary>
        public static bool IsSignOutCleanupRequest(HttpRequest request)
        {
            return string.Equals(request.Unvalidated.QueryString["wa"], "wsignoutcleanup1.0", StringComparison.Ordinal);
        }

        /// <summary>Cleans up what the application keeps for the session.</summary>
        protected abstract void DoCleanup(string sessionID);

        public void Dispose()
        {
        }
    }
}
