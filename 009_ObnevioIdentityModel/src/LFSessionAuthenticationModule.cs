/*
 * Lets requests authenticate with a SAML Authorization header before the standard session cookie
 * handling is tried. If the authentication service returns an authenticated principal, that
 * principal is set on both the thread and the HTTP context, and the cookie handling is skipped.
 * Otherwise the base module runs, and a token error whose message contains ID4243 is ignored, so
 * the request simply continues unauthenticated.
 */
using System;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading;
using System.Web;

namespace Obnevio.IdentityModel
{
    public abstract class LFSessionAuthenticationModule : SessionAuthenticationModule
    {
        public LFAuthenticationService AuthenticationService { get; set; }

        public abstract LFAuthenticationService GetAuthenticationService();

        protected override void OnAuthenticateRequest(object sender, EventArgs eventArgs)
        {
            // A null service skips header authentication altogether. AuthenticateRequest calls
            // GetAuthenticationService again to do the actual work.
            if (GetAuthenticationService() != null)
            {
                ClaimsPrincipal claimsPrincipal = AuthenticateRequest();
                if (claimsPrincipal != null && claimsPrincipal.Identity != null && claimsPrincipal.Identity.IsAuthenticated)
                {
                    Thread.CurrentPrincipal = claimsPrincipal;
                    HttpContext.Current.User = claimsPrincipal;
                    return;
                }
            }
            try
            {
                base.OnAuthenticateRequest(sender, eventArgs);
            }
            catch (SecurityTokenException ex)
            {
                // The match is on the message text and ignores case. Any other token error is
                // rethrown.
                if (ex.Message.IndexOf("ID4243", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return;
                }
                throw;
            }
        }

        private ClaimsPrincipal AuthenticateRequest()
        {
            try
            {
                AuthenticationHeaderValue authorizationHeader;
                // A header that does not parse gives null, which leaves authentication to the
                // cookie handling.
                if (!AuthenticationHeaderValue.TryParse(HttpContext.Current.Request.Headers["Authorization"], out authorizationHeader))
                {
                    return null;
                }
                if (!string.Equals(authorizationHeader.Scheme, "SAML", StringComparison.OrdinalIgnoreCase))
                {
                    // we are not supporting other authentication headers right now
                    return null;
                }

                // Suppresses the WS federation activation redirect in WebHostAuthenticationModule.
                // Without this flag, if the authorization header is invalid we convert the 401 into a redirect
                // which confuses REST clients.
                HttpContext.Current.Response.SuppressFormsAuthenticationRedirect = true;

                // Authenticate Authorization header.
                return GetAuthenticationService().AuthenticateAuthorizationHeader(authorizationHeader.Scheme, authorizationHeader.Parameter);
            }
            catch (Exception exception)
            {
                // Any failure, including a rejected token, is logged at informational level and
                // gives null, so the base module still gets to authenticate the request.
                EventLogger.LogError("AuthenticateRequest", exception, LFIMLogEventLevel.Informational);
                return null;
            }
        }
    }
}
