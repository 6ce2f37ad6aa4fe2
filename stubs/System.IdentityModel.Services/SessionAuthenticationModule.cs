// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the session module, keeping a request's session token.
using System.IdentityModel.Tokens;
using System.Web;

namespace System.IdentityModel.Services
{
    /// <summary>
    /// Keeps the session security token of a federated sign-in for the request (and in the
    /// session's cookie in .NET; here in the request's items).
    /// </summary>
    public class SessionAuthenticationModule : IHttpModule
    {
        private const string TokenKey = "System.IdentityModel.Services.SessionSecurityToken";

        public virtual void Init(HttpApplication context)
        {
        }

        public virtual void Dispose()
        {
        }

        public SessionSecurityToken ContextSessionSecurityToken
        {
            get
            {
                HttpContext context = HttpContext.Current;
                return context == null ? null : context.Items[TokenKey] as SessionSecurityToken;
            }
        }

        public void AuthenticateSessionSecurityToken(SessionSecurityToken sessionToken, bool writeCookie)
        {
            HttpContext context = HttpContext.Current;
            if (context != null)
            {
                context.Items[TokenKey] = sessionToken;
                context.User = sessionToken.ClaimsPrincipal;
            }
        }

        public void DeleteSessionTokenCookie()
        {
            HttpContext context = HttpContext.Current;
            if (context != null)
                context.Items.Remove(TokenKey);
        }

        public void SignOut()
        {
            DeleteSessionTokenCookie();
        }
    }
}
