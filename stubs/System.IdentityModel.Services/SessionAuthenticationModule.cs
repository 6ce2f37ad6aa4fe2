// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the session module, keeping a browser's signed-in identity.
using System.Collections.Concurrent;
using System.IdentityModel.Tokens;
using System.Security.Cryptography;
using System.Threading;
using System.Web;

namespace System.IdentityModel.Services
{
    /// <summary>
    /// Keeps the session security token of a federated sign-in: on this server, under a random
    /// key that the browser's session cookie (CookieHandler.Name) carries; each request with that
    /// cookie is signed in with the token's identity until sign-out (Mono's SessionSecurityToken
    /// keeps no validity period to end it sooner).
    /// </summary>
    public class SessionAuthenticationModule : HttpModuleBase
    {
        private const string TokenKey = "System.IdentityModel.Services.SessionSecurityToken";
        private static readonly ConcurrentDictionary<string, SessionSecurityToken> s_tokens = new ConcurrentDictionary<string, SessionSecurityToken>();

        protected override void InitializeModule(HttpApplication context)
        {
            context.AuthenticateRequest += OnAuthenticateRequest;
        }

        protected override void InitializePropertiesFromConfiguration()
        {
        }

        protected virtual void OnAuthenticateRequest(object sender, EventArgs eventArgs)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[FederationConfiguration.CookieHandler.Name];
            SessionSecurityToken token;
            if (cookie != null && s_tokens.TryGetValue(cookie.Value ?? "", out token))
                AuthenticateSessionSecurityToken(token, false);
        }

        public SessionSecurityToken ContextSessionSecurityToken
        {
            get
            {
                HttpContext context = HttpContext.Current;
                return context == null ? null : context.Items[TokenKey] as SessionSecurityToken;
            }
        }

        /// <summary>Signs the request in with the token, and the browser too when writeCookie.</summary>
        public void AuthenticateSessionSecurityToken(SessionSecurityToken sessionToken, bool writeCookie)
        {
            HttpContext context = HttpContext.Current;
            context.Items[TokenKey] = sessionToken;
            context.User = sessionToken.ClaimsPrincipal;
            Thread.CurrentPrincipal = sessionToken.ClaimsPrincipal;
            if (writeCookie)
            {
                byte[] key = new byte[32];
                using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                    random.GetBytes(key);
                string value = HttpServerUtility.UrlTokenEncode(key);
                s_tokens[value] = sessionToken;
                CookieHandler handler = FederationConfiguration.CookieHandler;
                context.Response.Cookies.Set(new HttpCookie(handler.Name, value) { Path = handler.Path, HttpOnly = true, Secure = handler.RequireSsl });
            }
        }

        /// <summary>Ends the browser's signed-in session: its token is dropped and its cookie expired.</summary>
        public void DeleteSessionTokenCookie()
        {
            HttpContext context = HttpContext.Current;
            if (context == null)
                return;
            context.Items.Remove(TokenKey);
            CookieHandler handler = FederationConfiguration.CookieHandler;
            HttpCookie cookie = context.Request.Cookies[handler.Name];
            if (cookie != null)
            {
                SessionSecurityToken dropped;
                s_tokens.TryRemove(cookie.Value ?? "", out dropped);
                context.Response.Cookies.Set(new HttpCookie(handler.Name, "") { Path = handler.Path, Expires = DateTime.UtcNow.AddDays(-1) });
            }
        }

        public void SignOut()
        {
            DeleteSessionTokenCookie();
        }
    }
}
