// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the passive protocol's sign-in messages and the modules' event arguments.
using System.Collections.Generic;
using System.ComponentModel;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Claims;

namespace System.IdentityModel.Services
{
    /// <summary>A protocol message: its parameters and the address it goes to.</summary>
    public abstract class FederationMessage
    {
        protected FederationMessage(Uri baseUrl)
        {
            BaseUri = baseUrl;
        }

        public Uri BaseUri { get; set; }

        public IDictionary<string, string> Parameters { get; } = new Dictionary<string, string>();

        public string GetParameter(string parameter)
        {
            string value;
            return Parameters.TryGetValue(parameter, out value) ? value : null;
        }

        public void SetParameter(string parameter, string value)
        {
            Parameters[parameter] = value;
        }
    }

    /// <summary>A WS-Federation message: its action (wa) and context (wctx).</summary>
    public abstract class WSFederationMessage : FederationMessage
    {
        protected WSFederationMessage(Uri baseUrl, string action) : base(baseUrl)
        {
            SetParameter("wa", action);
        }

        public string Action { get { return GetParameter("wa"); } }
        public string Context { get { return GetParameter("wctx"); } set { SetParameter("wctx", value); } }
    }

    /// <summary>The request that sends a browser to the identity provider to sign in.</summary>
    public class SignInRequestMessage : WSFederationMessage
    {
        public SignInRequestMessage(Uri baseUrl, string realm) : base(baseUrl, "wsignin1.0")
        {
            Realm = realm;
        }

        public string Realm { get { return GetParameter("wtrealm"); } set { SetParameter("wtrealm", value); } }
        public string Reply { get { return GetParameter("wreply"); } set { SetParameter("wreply", value); } }
        public string HomeRealm { get { return GetParameter("whr"); } set { SetParameter("whr", value); } }

        /// <summary>The provider's address with the message's (non-empty) parameters as its query.</summary>
        public string RequestUrl
        {
            get
            {
                return BaseUri.AbsoluteUri + (BaseUri.Query.Length > 0 ? "&" : "?") + string.Join("&", Parameters
                    .Where(p => !string.IsNullOrEmpty(p.Value)).Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            }
        }
    }

    /// <summary>The identity provider's answer, which the browser posts back: the token response (wresult).</summary>
    public class SignInResponseMessage : WSFederationMessage
    {
        public SignInResponseMessage(Uri baseUrl, string result) : base(baseUrl, "wsignin1.0")
        {
            Result = result;
        }

        public string Result { get { return GetParameter("wresult"); } set { SetParameter("wresult", value); } }
    }

    public class RedirectingToIdentityProviderEventArgs : CancelEventArgs
    {
        public RedirectingToIdentityProviderEventArgs(SignInRequestMessage signInRequestMessage)
        {
            SignInRequestMessage = signInRequestMessage;
        }

        public SignInRequestMessage SignInRequestMessage { get; set; }
    }

    public class SecurityTokenValidatedEventArgs : CancelEventArgs
    {
        public SecurityTokenValidatedEventArgs(ClaimsPrincipal claimsPrincipal)
        {
            ClaimsPrincipal = claimsPrincipal;
        }

        public ClaimsPrincipal ClaimsPrincipal { get; set; }
    }

    public class SessionSecurityTokenCreatedEventArgs : EventArgs
    {
        public SessionSecurityTokenCreatedEventArgs(SessionSecurityToken sessionToken, bool writeSessionCookie)
        {
            SessionToken = sessionToken;
            WriteSessionCookie = writeSessionCookie;
        }

        public SessionSecurityToken SessionToken { get; set; }
        public bool WriteSessionCookie { get; set; }
    }
}
