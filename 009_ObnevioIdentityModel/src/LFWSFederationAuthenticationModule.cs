/*
 * Extends WS-Federation sign-in with per-session lifetimes, reference-mode session tokens keyed by
 * a server-side session key, and JSON session-expired replies for API and AJAX callers.
 * Configuration is loaded before the base initialization runs. The custom configuration element
 * supplies the reference mode setting and the API path prefixes, and the local-host placeholder in
 * issuer, realm and reply is replaced by the machine name. HandleSecurityTokenValidated adds the
 * session key to the principal as a claim. OnSessionSecurityTokenCreated then uses that key as the
 * session token's context id, which is how LFSessionSecurityTokenCache looks tokens up. A
 * signature failure while authenticating triggers one refresh of the signing key cache and one
 * retry.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Configuration;
using System.IdentityModel.Services;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Web;
using System.Xml;

namespace Obnevio.IdentityModel
{
    public class LFWSFederationAuthenticationModule : WSFederationAuthenticationModule
    {
        #region Private Vars
        /// <summary>
        /// Filled by LoadXmlConfig. IsWebApiRequest matches request paths against these prefixes.
        /// </summary>
        private List<string> m_WebApiPrefixes = new List<string>();
        /// <summary>
        /// Query parameters that are never forwarded to the identity provider. The set uses the
        /// default case-sensitive comparer, so only the exact name ReturnUrl is held back.
        /// </summary>
        private HashSet<string> m_ReservedQueryParameters = new HashSet<string> { "ReturnUrl" };
        /// <summary>
        /// Set from the enableReferenceMode attribute. It stays false when no custom configuration
        /// element is loaded.
        /// </summary>
        public bool IsReferenceModeEnabled { get; set; } = false;
        #endregion

        #region Methods
        protected override void InitializePropertiesFromConfiguration()
        {
            // Runs before the base call so that Issuer, Realm and Reply have their placeholders
            // replaced before the base reads them from configuration.
            LoadConfig();
            RegisterHandlers();
            base.InitializePropertiesFromConfiguration();
        }

        protected override void OnSessionSecurityTokenCreated(SessionSecurityTokenCreatedEventArgs args)
        {
            CookieHandler cookieHandler = FederatedAuthentication.FederationConfiguration.CookieHandler;
            SessionSecurityToken token = args.SessionToken;
            DateTime validTo = token.ValidTo;
            // A renewal inactivity claim extends the token's own ValidTo by that many minutes.
            // Without it, the cookie handler's persistent lifetime counts from ValidFrom. Failing
            // that, a cookieLifeTime form field, in minutes, counts from ValidFrom. Otherwise
            // ValidTo stays as issued. For example, ValidTo 10:00 with a claim of 30 gives 10:30,
            // and ValidFrom 09:00 with cookieLifeTime=120 gives 11:00.
            int? renewalInactivityLimit = GetRenewalInactivityLimit(token.ClaimsPrincipal);
            if (renewalInactivityLimit != null)
            {
                // If the claim exists then use the Value from it and do not check the other ones. 
                validTo = validTo.AddMinutes(renewalInactivityLimit.Value);
            }
            else if (cookieHandler != null && cookieHandler.PersistentSessionLifetime != null)
            {
                validTo = token.ValidFrom.Add((TimeSpan)cookieHandler.PersistentSessionLifetime);
            }
            else
            {
                // A missing or non-numeric field fails TryParse and leaves ValidTo unchanged.
                string cookieLifeTime = HttpContext.Current.Request.Form.Get("cookieLifeTime");
                int lifeMinutes;
                if (int.TryParse(cookieLifeTime, out lifeMinutes))
                {
                    validTo = token.ValidFrom.AddMinutes(lifeMinutes);
                }
            }
            // The new token keeps the session key of the one it replaces (Mono's SessionSecurityToken
            // takes no null key, for which .NET would make a new one).
            SymmetricSecurityKey key = (SymmetricSecurityKey)token.SecurityKeys[0];
            // Reference mode needs both the setting and a non-empty session key claim. The session
            // key becomes the context id, which is the key LFSessionSecurityTokenCache uses. The
            // cookie path becomes the endpoint id that cache compares against.
            if (IsReferenceModeEnabled && CanUseReferenceMode(token, out string sessionKey))
            {
                var contextId = new UniqueId(sessionKey);
                args.SessionToken = new SessionSecurityToken(
                    token.ClaimsPrincipal,
                    contextId,
                    GetSessionTokenContext(),
                    cookieHandler == null ? string.Empty : cookieHandler.Path,
                    token.ValidFrom,
                    validTo,
                    key)
                {
                    IsPersistent = token.IsPersistent,
                    IsReferenceMode = true
                };
            }
            else
            {
                // Otherwise the token keeps its own context id and context, gets an empty endpoint
                // id, and is not in reference mode, so the whole token is carried in the cookie.
                args.SessionToken = new SessionSecurityToken(
                    token.ClaimsPrincipal,
                    token.ContextId,
                    token.Context,
                    string.Empty,
                    token.ValidFrom,
                    validTo,
                    key)
                {
                    IsPersistent = token.IsPersistent,
                    IsReferenceMode = false
                };
            }
            // The base handler receives the rebuilt token in args, not the original one.
            base.OnSessionSecurityTokenCreated(args);
        }

        protected override void OnRedirectingToIdentityProvider(RedirectingToIdentityProviderEventArgs e)
        {
            // Copies every non-empty query parameter of the current request onto the sign-in
            // request, except reserved ones. With no current request, nothing is added.
            if (HttpContext.Current?.Request.Url != null)
            {
                var query = HttpUtility.ParseQueryString(HttpContext.Current.Request.Url.Query);
                foreach (var key in query)
                {
                    var name = key as string;
                    if (m_ReservedQueryParameters.Contains(name))
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(query[name]))
                    {
                        e.SignInRequestMessage.SetParameter(name, query[name]);
                    }
                }
            }
            base.OnRedirectingToIdentityProvider(e);
        }

        protected override void OnAuthenticateRequest(object sender, EventArgs args)
        {
            try
            {
                base.OnAuthenticateRequest(sender, args);
            }
            catch (CryptographicException)
            {
                // This is the same recovery as ReadToken in LFSamlIdentityService. If the SAML 2.0
                // handler uses LFDSSecurityTokenResolver, the signing key cache is refreshed and
                // the base handler runs once more; otherwise the error is rethrown. A second
                // failure propagates.
                SecurityTokenHandler securityTokenHandler =  this.FederationConfiguration.IdentityConfiguration.SecurityTokenHandlers.SingleOrDefault((SecurityTokenHandler h) => h is Saml2SecurityTokenHandler);
                LFDSSecurityTokenResolver tokenResolver = securityTokenHandler?.Configuration.IssuerTokenResolver as LFDSSecurityTokenResolver;
                if (tokenResolver == null)
                {
                    throw;
                }

                tokenResolver.GetIdentityService().RefreshTokenSigningKeyCache();
                base.OnAuthenticateRequest(sender, args);
            }
        }

        #region Claim Related Methods
        private bool CanUseReferenceMode(SessionSecurityToken token, out string sessionKey)
        {
            // The claim comes from HandleSecurityTokenValidated or LFSessionSecurityTokenCache.
            // The first match wins, and an empty value counts as absent.
            Claim tokenRefClaim = token.ClaimsPrincipal.Claims.FirstOrDefault(claim => claim.Type == "http://obnevio.com/identity/claims/sessionkey");
            if (tokenRefClaim != null && !string.IsNullOrEmpty(tokenRefClaim.Value))
            {
                sessionKey = tokenRefClaim.Value;
                return true;
            }
            sessionKey = null;
            return false;
        }

        protected int? GetRenewalInactivityLimit(ClaimsPrincipal principal)
        {
            // Returns minutes, or null when the claim is missing, empty or not an integer, letting
            // the caller fall through to the cookie settings.
            string renewalInactivityLimit = Utils.GetClaimValue(principal, "http://obnevio.com/identity/claims/renewalinactivitytimeout");
            if (string.IsNullOrEmpty(renewalInactivityLimit))
            {
                return null;
            }
            int intRenewalInactivityLimit;
            if (!int.TryParse(renewalInactivityLimit, out intRenewalInactivityLimit))
            {
                return null;
            }
            return intRenewalInactivityLimit;
        }

        #endregion

        #region Config methods

        /// <summary>
        /// Reads the custom element first, then resolves the placeholders.
        /// </summary>
        public void LoadConfig()
        {
            LoadXmlConfig();
            ResolveTokenStrings();
        }

        private void LoadXmlConfig()
        {
            if (FederationConfiguration == null)
                return;
            if (FederationConfiguration.CustomElement == null)
                return;

            // we can optionally specify configuration that will appear under <wsFederation>.
            if (!FederationConfiguration.CustomElement.Name.Equals("configuration", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // A failure here is logged and loading stops, so the prefixes may be left cleared or
            // only partly filled.
            try
            {
                IsReferenceModeEnabled = Utils.GetBoolAttribute(FederationConfiguration.CustomElement, "enableReferenceMode");

                // Prefixes are cleared before reloading, so repeated initialization does not
                // duplicate them.
                m_WebApiPrefixes.Clear();
                var webApiPrefixesNode = FederationConfiguration.CustomElement["webApiPrefixes"];
                if (webApiPrefixesNode != null)
                {
                    foreach (XmlElement prefixElement in webApiPrefixesNode.ChildNodes.OfType<XmlElement>())
                    {
                        // Only child add elements with a non-empty value attribute count, for
                        // example an add whose value is ~/api/. Other children are ignored.
                        if (prefixElement.Name == "add" && prefixElement.HasAttribute("value") && !string.IsNullOrEmpty(prefixElement.Attributes["value"].Value))
                        {
                            m_WebApiPrefixes.Add(prefixElement.Attributes["value"].Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EventLogger.LogError("LFWSFederationAuthenticationModule.LoadConfig", ex, LFIMLogEventLevel.Error);
            }
        }
        #endregion
        #region Helper methods

        private void HandleAuthorizationFailed(object sender, AuthorizationFailedEventArgs e)
        {
            if (HttpContext.Current == null || HttpContext.Current.Request == null)
                return;

            if (!IsWebApiRequest(HttpContext.Current.Request) &&
                !IsAjaxRequest(HttpContext.Current.Request) &&
                !HasSuppressLoginRedirectHeader(HttpContext.Current.Request))
            {
                // We only treat web API requests and AJAX requests specially.  Default behavior for non-AJAX requests should be to issue a redirect to the login page/ identity provider.
                return;
            }

            // Issue "try-silently" response to the web API request.  The response will redirect the AJAX request to the identity provider.
            string signInUrl = string.Empty;
            // When there is a referrer, it becomes the return address; otherwise the configured
            // Reply is used. A fresh GUID serves as the sign-in context.
            var returnUrl = HttpContext.Current.Request.UrlReferrer == null ? Reply : HttpContext.Current.Request.UrlReferrer.AbsoluteUri;
            var signInRequest = CreateSignInRequest(Guid.NewGuid().ToString(), returnUrl, PersistentCookiesOnPassiveRedirects);
            // signInUrl stays empty when no request URL is produced.
            if (signInRequest != null && signInRequest.RequestUrl != null)
            {
                signInUrl = signInRequest.RequestUrl;
            }
            // Stops the module's own redirect; the JSON body carries the sign-in URL instead.
            e.RedirectToIdentityProvider = false;
            HttpContext.Current.Response.SuppressFormsAuthenticationRedirect = true;
            HttpContext.Current.Response.Clear();
            HttpContext.Current.Response.ContentType = "application/json";
            HttpContext.Current.Response.StatusCode = 200; // to prevent the Chrome's authentication window & IIS response rewriting
            // signInUrl is inserted as is. The doubled closing brace in the interpolated string
            // produces a single closing brace.
            HttpContext.Current.Response.Write("{ " +
                "\"Error\": \"The authentication session has expired.\", " +
                "\"SessionExpired\": true, " +
                $"\"RedirectUrl\": \"{signInUrl}\" }}");
            if (HttpContext.Current.ApplicationInstance != null)
            {
                // Ends the pipeline so that later modules do not replace the JSON reply.
                HttpContext.Current.ApplicationInstance.CompleteRequest();
            }
        }

        private void HandleSecurityTokenValidated(object sender, SecurityTokenValidatedEventArgs e)
        {
            if (HttpContext.Current == null || HttpContext.Current.Request == null)
                return;

            // Parameters is a string dictionary, so a missing SessionKey gives a default pair
            // whose Value is null, and the principal is left as it was.
            var signInResponse = GetSignInResponseMessage(new HttpRequestWrapper(HttpContext.Current.Request));
            var sessionKeyParam = signInResponse.Parameters.FirstOrDefault(item => string.Equals(item.Key, "SessionKey", StringComparison.OrdinalIgnoreCase));
            if (sessionKeyParam.Value == null)
            {
                return;
            }

            // The new identity copies the validated identity and adds the session key claim.
            // OnSessionSecurityTokenCreated later reads that claim to enable reference mode.
            e.ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(e.ClaimsPrincipal.Identity, new List<Claim>() { new Claim("http://obnevio.com/identity/claims/sessionkey", sessionKeyParam.Value) }));
        }

        private bool IsAjaxRequest(HttpRequest request)
        {
            if (request == null || request.Headers == null)
            {
                return false;
            }
            // The header must match exactly, including case.
            return request.Headers["X-Requested-With"] == "XMLHttpRequest";
        }

        private bool IsWebApiRequest(HttpRequest request)
        {
            if (request == null || request.AppRelativeCurrentExecutionFilePath == null)
            {
                return false;
            }
            foreach (string prefix in m_WebApiPrefixes)
            {
                // Case-sensitive prefix match against the app-relative path, which starts with ~/.
                if (request.AppRelativeCurrentExecutionFilePath.StartsWith(prefix))
                {
                    return true;
                }
            }
            return false;
        }

        private bool HasSuppressLoginRedirectHeader(HttpRequest request)
        {
            if (request == null || request.Headers == null)
            {
                return false;
            }
            var value = request.Headers["X-Lf-Suppress-Login-Redirect"];
            // Accepts 1, t or true, the last two in any case. Any other value, or a missing
            // header, gives false.
            return value == "1" || string.Equals(value, "t", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        }

        private void RegisterHandlers()
        {
            // AuthorizationFailed produces the JSON reply for API callers, and
            // SecurityTokenValidated attaches the session key claim.
            AuthorizationFailed += HandleAuthorizationFailed;
            SecurityTokenValidated += HandleSecurityTokenValidated;
        }

        private void ResolveTokenStrings()
        {
            if (FederationConfiguration == null || FederationConfiguration.WsFederationConfiguration == null)
                return;

            // Every %(localhost) is replaced with the machine name; for example, %(localhost) in
            // the realm becomes the name of the machine running the app. Reply is optional and
            // skipped when null.
            FederationConfiguration.WsFederationConfiguration.Issuer = FederationConfiguration.WsFederationConfiguration.Issuer.Replace("%(localhost)", Environment.MachineName);
            FederationConfiguration.WsFederationConfiguration.Realm = FederationConfiguration.WsFederationConfiguration.Realm.Replace("%(localhost)", Environment.MachineName);
            if (FederationConfiguration.WsFederationConfiguration.Reply != null)
                FederationConfiguration.WsFederationConfiguration.Reply = FederationConfiguration.WsFederationConfiguration.Reply.Replace("%(localhost)", Environment.MachineName);
        }

        #endregion

        #endregion
    }
}
