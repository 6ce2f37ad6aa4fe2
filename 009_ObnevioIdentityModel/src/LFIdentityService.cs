using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Security.Claims;
using System.Security.Cryptography;

namespace Obnevio.IdentityModel
{
    /// <summary>
    /// An identity provider as the web application sees it: it exchanges login parameters for
    /// session keys and security tokens, renews and cancels them, and turns tokens into claims.
    /// </summary>
    public abstract class LFIdentityService
    {
        /// <summary>
        /// The identity provider's address, e.g. "lic01:5048".
        /// </summary>
        public string IdentityProvider { get; set; }

        public bool UseSsl { get; set; }

        /// <summary>
        /// Passed to Server.Connect as its legacy alternative-bindings flag.
        /// </summary>
        public bool UseAltService { get; set; }

        /// <summary>
        /// Minutes a session opened from a public computer may stay unused before it expires.
        /// </summary>
        public int PublicComputerRenewalInactivityTimeout { get; set; } = 20;

        /// <summary>
        /// When set, decides whether session cookies persist, instead of the WS-Federation
        /// module's setting.
        /// </summary>
        public bool? PersistentSessionOverride { get; set; }

        protected ConcurrentBag<AsymmetricAlgorithm> TrustedKeys { get; } = new ConcurrentBag<AsymmetricAlgorithm>();

        public virtual bool SupportsRenew { get; protected set; }

        public abstract void CancelSession(string sessionKey);

        public abstract void CancelToken(string securityTokenString);

        public abstract string GetBearerToken(Dictionary<string, string> loginParameters);

        public abstract SecurityTokenData GetBearerToken2(Dictionary<string, string> loginParameters);

        public abstract string GetRenewedSecurityTokenString(string securityTokenString);

        public abstract SecurityTokenResolver GetSecurityTokenResolver();

        public abstract string GetSecurityTokenStringFromSessionKey(string sessionKey);

        public abstract string GetSessionKey(Dictionary<string, string> loginParameters, Dictionary<string, string> additionalResponseData = null);

        public abstract string GetSessionKey(string securityTokenString);

        public abstract void GetFederatedLoginRedirectLink(Dictionary<string, string> loginParameters, Dictionary<string, string> additionalResponseData = null);

        public abstract SamlRequestParameters GetSamlRequestParameters(string realm, string identityProviderName, string stsAlias);

        public abstract void AddTrustedSigningKey(AsymmetricAlgorithm signingKey);

        public abstract bool IsTrustedSigningKey(AsymmetricAlgorithm signingKey);

        public abstract ClaimsPrincipal GetClaimsPrincipal(string securityTokenString);

        public abstract IssuerNameRegistry GetIssuerNameRegistry();

        public abstract SecurityToken GetSecurityToken(string securityTokenString);

        public abstract string GetSecurityTokenString(ClaimsIdentity identity);

        public abstract string GetSecurityTokenString(ClaimsIdentity identity, bool bRenewToken);
    }
}
