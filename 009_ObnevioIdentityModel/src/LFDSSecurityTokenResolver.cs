using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using Obnevio.LicenseManager.LMO;

namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Used to resolve the signing token of a assertion issued by Obnevio Self-Hosted Authority Server.
    /// </summary>
    public class LFDSSecurityTokenResolver : System.IdentityModel.Selectors.SecurityTokenResolver
    {
        /// <summary>
        /// The assertion issuer's Format must equal this URI exactly, or the assertion is rejected.
        /// </summary>
        private const string LFDSIssuerFormatUri = "urn:obnevio:names:tc:SAML:2.0:nameid-format:GarmevioLicenseServerAndRealm";
        private const string TokenSignatureModeClaim = "http://obnevio.com/identity/claims/tokensignaturemode";
        private const string LfdsServerUseSslClaimType = "http://obnevio.com/identity/claims/licensemanagerusessl";
        private const string LfdsServerPortNumberClaimType = "http://obnevio.com/identity/claims/licensemanagerportnumber";

        /// <summary>
        /// Gets or sets the <see cref="LFDSIdentityService"/> used to resolve assertions.
        /// </summary>
        public LFDSIdentityService IdentityService { get; set; }

        #region Methods
        /// <summary>
        /// Resolves the signing key.  Called by the base SecurityTokenResolver class.
        /// </summary>
        /// <param name="keyIdentifierClause">A structure that specifies the key identifier for the security token.</param>
        /// <param name="key">Receives the resolved signing key.</param>
        /// <returns>True if the signing key could be resolved, false otherwise.</returns>
        protected override bool TryResolveSecurityKeyCore(SecurityKeyIdentifierClause keyIdentifierClause, out SecurityKey key)
        {
            try
            {
                // Any failure, including an assertion from another issuer, is logged and reported
                // as unresolved rather than thrown.
                key = new RsaSecurityKey(GetTokenSigningKey(keyIdentifierClause));
                return true;
            }
            catch (Exception ex)
            {
                EventLogger.LogError(nameof(LFDSSecurityTokenResolver) + "." + nameof(TryResolveSecurityKeyCore), ex, LFIMLogEventLevel.Error);
                key = null;
                return false;
            }
        }

        /// <summary>
        /// Resolves the token.  Called by the base SecurityTokenResolver class.
        /// </summary>
        /// <param name="keyIdentifier">The key identifier whose clauses are tried in turn.</param>
        /// <param name="token">Receives the resolved security token.</param>
        /// <returns>True if the token could be resolved, false otherwise.</returns>
        protected override bool TryResolveTokenCore(SecurityKeyIdentifier keyIdentifier, out SecurityToken token)
        {
            // Clauses are tried in order and the first one that resolves wins. An empty identifier
            // resolves nothing.
            foreach (SecurityKeyIdentifierClause clause in keyIdentifier)
            {
                if (TryResolveTokenCore(clause, out token))
                    return true;
            }

            token = null;
            return false;
        }

        /// <summary>
        /// Resolves the token.  Called by the base SecurityTokenResolver class.
        /// </summary>
        /// <param name="keyIdentifierClause">A structure that specifies the key identifier for the security token.</param>
        /// <param name="token">Receives the resolved security token.</param>
        /// <returns>True if the token could be resolved, false otherwise.</returns>
        protected override bool TryResolveTokenCore(SecurityKeyIdentifierClause keyIdentifierClause, out SecurityToken token)
        {
            try
            {
                token = new RsaSecurityToken(GetTokenSigningKey(keyIdentifierClause));
                return true;
            }
            catch (Exception ex)
            {
                EventLogger.LogError(nameof(LFDSSecurityTokenResolver) + "." + nameof(TryResolveTokenCore), ex, LFIMLogEventLevel.Error);
                token = null;
                return false;
            }
        }

        /// <summary>
        /// Gets an instance of an LFDSIdentityService that will be used for this object if the object's <see cref="IdentityService"/> is not set.
        /// </summary>
        /// <returns>The upstream <see cref="LFDSIdentityService"/>.</returns>
        public LFDSIdentityService GetIdentityService()
        {
            if (IdentityService != null)
            {
                return IdentityService;
            }
            else
            {
                return LFDSIdentityService.DefaultInstance;
            }
        }

        /// <summary>
        /// Gets the signing key for the assertion referenced by this clause.
        /// </summary>
        /// <param name="keyIdentifierClause">The SAML 2.0 key identifier clause carrying the assertion.</param>
        /// <returns>The RSA signing key of the assertion's issuer.</returns>
        private System.Security.Cryptography.RSA GetTokenSigningKey(SecurityKeyIdentifierClause keyIdentifierClause)
        {
            // Only a SAML 2.0 clause carries the assertion whose issuer and attributes locate the
            // key.
            if ((keyIdentifierClause is Saml2SecurityKeyIdentifierClause) == false)
            {
                throw new InvalidIdentityModelTokenException();
            }

            Saml2Assertion assertion = ((Saml2SecurityKeyIdentifierClause)keyIdentifierClause).Assertion;
            if (assertion.Issuer.Format.AbsoluteUri != LFDSIssuerFormatUri)
            {
                throw new InvalidIdentityModelTokenException();
            }

            // The issuer value must be exactly "server;realm". For example, "hostA;r1" gives
            // server "hostA" and realm "r1", while "hostA;r1;x" has three parts and is rejected.
            string[] issuerValues = assertion.Issuer.Value.Split(';');
            if (issuerValues.Length != 2)
            {
                throw new InvalidIdentityModelTokenException();
            }

            Saml2AttributeStatement attributeStatement = null;
            // Only the first attribute statement is read; attributes in later statements are
            // ignored.
            foreach (var statement in assertion.Statements)
            {
                if (statement is Saml2AttributeStatement)
                {
                    attributeStatement = (Saml2AttributeStatement)statement;
                    break;
                }
            }
            if (attributeStatement == null)
            {
                throw new InvalidIdentityModelTokenException();
            }

            Saml2Attribute signatureModeAttribute = null;
            bool lfdsServerUsesSsl = false;
            string lfdsServerPort = null;
            // Only the first value of each attribute is used. A repeated attribute overwrites the
            // earlier one.
            foreach (var attribute in attributeStatement.Attributes)
            {
                switch (attribute.Name)
                {
                    case TokenSignatureModeClaim:
                        signatureModeAttribute = attribute;
                        break;
                    case LfdsServerUseSslClaimType:
                        if (attribute.Values.Count == 0)
                        {
                            break;
                        }
                        // An unparsable value leaves the flag false, because TryParse sets it to
                        // false on failure.
                        bool.TryParse(attribute.Values[0], out lfdsServerUsesSsl);
                        break;
                    case LfdsServerPortNumberClaimType:
                        if (attribute.Values.Count != 0)
                        {
                            lfdsServerPort = attribute.Values[0];
                        }
                        break;
                }
            }
            if (signatureModeAttribute == null)
            {
                throw new InvalidIdentityModelTokenException();
            }
            // Any value other than exactly "1", including a missing value, means
            // OnlyUserPartition.
            TokenSigningMode tokenSigningMode = TokenSigningMode.OnlyUserPartition;
            if (signatureModeAttribute.Values != null && signatureModeAttribute.Values.Count > 0 && signatureModeAttribute.Values[0] == "1")
            {
                tokenSigningMode = TokenSigningMode.UserAndRealmPartition;
            }

            // Port and SSL shape the server address, which is also the cache key. The same host
            // with a different port is therefore cached separately.
            string serverAddress = Utils.ParseServerAddress(issuerValues[0], lfdsServerPort, lfdsServerUsesSsl);
            // Uses the assigned identity service, or the shared default when none is set.
            return GetIdentityService().GetTokenSigningKey(serverAddress, issuerValues[1], tokenSigningMode, lfdsServerUsesSsl);
        }
        #endregion
    }
}
