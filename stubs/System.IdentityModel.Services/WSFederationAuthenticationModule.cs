// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the WS-Federation module's members that the web app uses.
using System.Web;

namespace System.IdentityModel.Services
{
    /// <summary>
    /// The passive WS-Federation sign-in module: its identity provider (Issuer) and relying party
    /// (Realm), and the sign-out address of a provider. It redirects nobody by itself here; the
    /// web app only registers for its failure event.
    /// </summary>
    public class WSFederationAuthenticationModule : IHttpModule
    {
        public string Issuer { get; set; }
        public string Realm { get; set; }

        public event EventHandler<AuthorizationFailedEventArgs> AuthorizationFailed;

        public virtual void Init(HttpApplication context)
        {
        }

        public virtual void Dispose()
        {
        }

        protected virtual void OnAuthorizationFailed(AuthorizationFailedEventArgs e)
        {
            EventHandler<AuthorizationFailedEventArgs> handler = AuthorizationFailed;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>The provider's sign-out address: issuer?wa=wsignout1.0&amp;wtrealm=realm[&amp;wreply=reply].</summary>
        public static string GetFederationPassiveSignOutUrl(string issuer, string signOutReply, string signOutQueryString)
        {
            string url = issuer + (issuer.Contains("?") ? "&" : "?") + "wa=wsignout1.0";
            if (!string.IsNullOrEmpty(signOutReply))
                url += "&wreply=" + Uri.EscapeDataString(signOutReply);
            if (!string.IsNullOrEmpty(signOutQueryString))
                url += "&" + signOutQueryString;
            return url;
        }
    }

    public class AuthorizationFailedEventArgs : EventArgs
    {
        public bool RedirectToIdentityProvider { get; set; }
    }
}
