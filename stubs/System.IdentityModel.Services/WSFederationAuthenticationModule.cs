// Stand-in for .NET's System.IdentityModel.Services (WS-Federation sign-in), which Mono lacks: the passive WS-Federation module.
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Web;
using System.Xml;

namespace System.IdentityModel.Services
{
    /// <summary>
    /// Passive WS-Federation sign-in. With PassiveRedirectEnabled, a request refused as
    /// unauthorized (401) sends the browser to the identity provider (Issuer) for the relying
    /// party (Realm); the provider's answer, posted back, signs the browser in through the
    /// session module and sends it back to the address it first asked for.
    /// </summary>
    public class WSFederationAuthenticationModule : HttpModuleBase
    {
        private const string Saml2 = "urn:oasis:names:tc:SAML:2.0:assertion";

        public string Issuer { get; set; }
        public string Realm { get; set; }
        public string Reply { get; set; }
        public string HomeRealm { get; set; }
        public bool RequireHttps { get; set; }
        public bool PassiveRedirectEnabled { get; set; }
        public bool PersistentCookiesOnPassiveRedirects { get; set; }

        public event EventHandler<AuthorizationFailedEventArgs> AuthorizationFailed;
        public event EventHandler<RedirectingToIdentityProviderEventArgs> RedirectingToIdentityProvider;
        public event EventHandler<SecurityTokenValidatedEventArgs> SecurityTokenValidated;
        public event EventHandler<SessionSecurityTokenCreatedEventArgs> SessionSecurityTokenCreated;

        protected override void InitializeModule(HttpApplication context)
        {
            context.AuthenticateRequest += (sender, e) =>
            {
                try
                {
                    OnAuthenticateRequest(sender, e);
                }
                catch (Exception ex) when (ex is TypeLoadException || ex is MissingMemberException)
                {
                    // A subclass's handler that names what Mono's System.IdentityModel lacks
                    // (IdentityConfiguration) cannot run: this module's own handling does.
                    SignInWithResponse(HttpContext.Current);
                }
            };
            context.EndRequest += OnEndRequest;
        }

        protected override void InitializePropertiesFromConfiguration()
        {
            Configuration.WsFederationConfiguration settings = FederationConfiguration.WsFederationConfiguration;
            Issuer = settings.Issuer;
            Realm = settings.Realm;
            Reply = settings.Reply;
            HomeRealm = settings.HomeRealm;
            RequireHttps = settings.RequireHttps;
            PassiveRedirectEnabled = settings.PassiveRedirectEnabled;
            PersistentCookiesOnPassiveRedirects = settings.PersistentCookiesOnPassiveRedirects;
        }

        protected virtual void OnAuthenticateRequest(object sender, EventArgs args)
        {
            SignInWithResponse(HttpContext.Current);
        }

        /// <summary>
        /// The unauthorized answer (401) of a browser not signed in goes to the identity provider
        /// instead, unless a handler of AuthorizationFailed keeps it.
        /// </summary>
        protected virtual void OnEndRequest(object sender, EventArgs args)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            if (!PassiveRedirectEnabled || context.Response.StatusCode != 401)
                return;
            var failed = new AuthorizationFailedEventArgs { RedirectToIdentityProvider = context.User == null || !context.User.Identity.IsAuthenticated };
            OnAuthorizationFailed(failed);
            if (failed.RedirectToIdentityProvider)
                RedirectToIdentityProvider("passive", context.Request.RawUrl, PersistentCookiesOnPassiveRedirects);
        }

        public void RedirectToIdentityProvider(string uniqueId, string returnUrl, bool persist)
        {
            var redirecting = new RedirectingToIdentityProviderEventArgs(CreateSignInRequest(uniqueId, returnUrl, persist));
            OnRedirectingToIdentityProvider(redirecting);
            if (!redirecting.Cancel)
                HttpContext.Current.Response.Redirect(redirecting.SignInRequestMessage.RequestUrl, false);
        }

        /// <summary>The sign-in request for Issuer and Realm; its context (wctx) carries the address to come back to.</summary>
        public SignInRequestMessage CreateSignInRequest(string uniqueId, string returnUrl, bool rememberMeSet)
        {
            return new SignInRequestMessage(new Uri(Issuer), Realm)
            {
                Reply = Reply,
                HomeRealm = HomeRealm,
                Context = "rm=" + (rememberMeSet ? "1" : "0") + "&id=" + Uri.EscapeDataString(uniqueId) + "&ru=" + Uri.EscapeDataString(returnUrl),
            };
        }

        protected virtual void OnRedirectingToIdentityProvider(RedirectingToIdentityProviderEventArgs e)
        {
            RedirectingToIdentityProvider?.Invoke(this, e);
        }

        protected virtual void OnAuthorizationFailed(AuthorizationFailedEventArgs e)
        {
            AuthorizationFailed?.Invoke(this, e);
        }

        protected virtual void OnSessionSecurityTokenCreated(SessionSecurityTokenCreatedEventArgs args)
        {
            SessionSecurityTokenCreated?.Invoke(this, args);
        }

        /// <summary>A posted sign-in answer: wa=wsignin1.0 with a token response (wresult).</summary>
        public virtual bool IsSignInResponse(HttpRequestBase request)
        {
            return request.HttpMethod == "POST" && request.Form["wa"] == "wsignin1.0" && !string.IsNullOrEmpty(request.Form["wresult"]);
        }

        public virtual SignInResponseMessage GetSignInResponseMessage(HttpRequestBase request)
        {
            var message = new SignInResponseMessage(request.Url, request.Form["wresult"]);
            foreach (string name in request.Form.AllKeys)
            {
                if (name != null)
                    message.SetParameter(name, request.Form[name]);
            }
            return message;
        }

        public virtual string GetSessionTokenContext()
        {
            return "(" + typeof(WSFederationAuthenticationModule).Name + ")" + GetFederationPassiveSignOutUrl(Issuer, null, null);
        }

        /// <summary>
        /// Signs the browser in with a posted sign-in answer and sends it back to the address in
        /// the answer's context (a path on this site, else the site's root).
        /// </summary>
        private void SignInWithResponse(HttpContext context)
        {
            var request = new HttpRequestWrapper(context.Request);
            if (!IsSignInResponse(request))
                return;
            SignInResponseMessage message = GetSignInResponseMessage(request);
            DateTime validFrom, validTo;
            var validated = new SecurityTokenValidatedEventArgs(ReadAssertion(message.Result, out validFrom, out validTo));
            SecurityTokenValidated?.Invoke(this, validated);
            if (validated.Cancel)
                return;
            byte[] key = new byte[32];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(key);
            var token = new SessionSecurityToken(validated.ClaimsPrincipal, new System.Xml.UniqueId(), GetSessionTokenContext(), "", (DateTime?)validFrom, validTo, new InMemorySymmetricSecurityKey(key));
            var created = new SessionSecurityTokenCreatedEventArgs(token, true);
            OnSessionSecurityTokenCreated(created);
            FederatedAuthentication.SessionAuthenticationModule.AuthenticateSessionSecurityToken(created.SessionToken, created.WriteSessionCookie);
            string returnUrl = HttpUtility.ParseQueryString(message.Context ?? "")["ru"];
            bool local = returnUrl != null && returnUrl.StartsWith("/") && !returnUrl.StartsWith("//") && !returnUrl.StartsWith("/\\");
            context.Response.Redirect(local ? returnUrl : context.Request.ApplicationPath, false);
            context.ApplicationInstance.CompleteRequest();
        }

        /// <summary>
        /// The identity of the token response's SAML 2.0 assertion (its subject and attributes as
        /// claims) while its conditions hold. No signature is checked: Mono has no SAML token
        /// handler, and the directory stand-in's assertions are unsigned.
        /// </summary>
        private static ClaimsPrincipal ReadAssertion(string tokenResponse, out DateTime validFrom, out DateTime validTo)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.LoadXml(tokenResponse);
            XmlElement assertion = document.GetElementsByTagName("Assertion", Saml2)[0] as XmlElement;
            if (assertion == null)
                throw new SecurityTokenException("The sign-in answer holds no SAML 2.0 assertion.");
            XmlElement conditions = assertion["Conditions", Saml2];
            validFrom = conditions != null && conditions.HasAttribute("NotBefore") ? XmlConvert.ToDateTime(conditions.GetAttribute("NotBefore"), XmlDateTimeSerializationMode.Utc) : DateTime.UtcNow;
            validTo = conditions != null && conditions.HasAttribute("NotOnOrAfter") ? XmlConvert.ToDateTime(conditions.GetAttribute("NotOnOrAfter"), XmlDateTimeSerializationMode.Utc) : DateTime.MaxValue;
            if (DateTime.UtcNow < validFrom || DateTime.UtcNow >= validTo)
                throw new SecurityTokenValidationException("The token's validity period does not hold now.");
            string issuer = assertion["Issuer", Saml2] == null ? null : assertion["Issuer", Saml2].InnerText;
            var identity = new ClaimsIdentity("Federation");
            XmlNode nameId = assertion.GetElementsByTagName("NameID", Saml2)[0];
            if (nameId != null)
                identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, nameId.InnerText, ClaimValueTypes.String, issuer));
            foreach (XmlElement attribute in assertion.GetElementsByTagName("Attribute", Saml2))
            {
                foreach (XmlElement value in attribute.GetElementsByTagName("AttributeValue", Saml2))
                    identity.AddClaim(new Claim(attribute.GetAttribute("Name"), value.InnerText, ClaimValueTypes.String, issuer));
            }
            return new ClaimsPrincipal(identity);
        }

        /// <summary>The provider's sign-out address: issuer?wa=wsignout1.0[&amp;wreply=reply][&amp;query].</summary>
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
