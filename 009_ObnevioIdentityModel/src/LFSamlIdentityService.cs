/*
 * Validates SAML 2.0 assertions and turns identities back into assertion strings for a
 * claims-based identity service, while subclasses choose the token handlers. Reading goes through
 * ReadToken, which finds the first SAML 2.0 Assertion element. If that read fails with a
 * cryptographic error, ReadToken refreshes the signing key cache and tries once more.
 * GetClaimsPrincipal then validates the token that was read. Signing keys are trusted by RSA
 * public exponent and modulus, kept in the inherited TrustedKeys collection.
 * GetSecurityTokenString recovers the raw assertion from the identity's bootstrap context, and
 * serializes a SAML 2.0 token when no raw string was kept.
 */
using System;
using System.Collections.Concurrent;
using System.IdentityModel.Configuration;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Xml;

namespace Obnevio.IdentityModel
{
    public abstract class LFSamlIdentityService : LFIdentityService
    {
        /// <summary>
        /// Keys added through this method are always RSA, which lets IsTrustedSigningKey cast the
        /// entries it compares.
        /// </summary>
        public override void AddTrustedSigningKey(AsymmetricAlgorithm signingKey)
        {
            if (!(signingKey is RSA))
            {
                throw new InvalidOperationException();
            }
            this.TrustedKeys.Add(signingKey);
        }

        public override ClaimsPrincipal GetClaimsPrincipal(string securityTokenString)
        {
            SecurityTokenHandlerCollection tokenHandlers = GetSecurityTokenHandlerCollection(securityTokenString);
            SecurityToken token = ReadToken(securityTokenString, tokenHandlers);
            // Clock skew is set to zero after reading and before validation, so a token is refused
            // as soon as it falls outside its validity window, with no tolerance.
            tokenHandlers.Configuration.MaxClockSkew = new TimeSpan(0);
            return new ClaimsPrincipal(tokenHandlers.ValidateToken(token));
        }

        public override IssuerNameRegistry GetIssuerNameRegistry()
        {
            return new LFIssuerNameRegistry();
        }

        public override SecurityToken GetSecurityToken(string securityTokenString)
        {
            SecurityTokenHandlerCollection tokenHandlers = GetSecurityTokenHandlerCollection(securityTokenString);
            return ReadToken(securityTokenString, tokenHandlers);
        }

        public override string GetSecurityTokenString(ClaimsIdentity identity)
        {
            return GetSecurityTokenString(identity, bRenewToken: false);
        }

        public override string GetSecurityTokenString(ClaimsIdentity identity, bool bRenewToken)
        {
            if (identity == null)
            {
                return null;
            }
            // A null identity gives null. So does a context that is not a BootstrapContext, and a
            // context with neither a raw string nor a SAML 2.0 token.
            if (!(identity.BootstrapContext is BootstrapContext context))
            {
                return null;
            }
            string result = context.Token;
            if (string.IsNullOrEmpty(result))
            {
                if (context.SecurityToken is Saml2SecurityToken saml2SecurityToken)
                {
                    StringBuilder output = new StringBuilder();
                    XmlWriterSettings settings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true
                    };
                    // The token is written with no XML declaration, so the result starts directly
                    // with the assertion element.
                    using (XmlWriter tokenWriter = XmlWriter.Create(output, settings))
                    {
                        Saml2SecurityTokenHandler tokenHandler = new Saml2SecurityTokenHandler(new SamlSecurityTokenRequirement());
                        tokenHandler.WriteToken(tokenWriter, saml2SecurityToken);
                    }
                    result = output.ToString();
                }
                else
                {
                    return null;
                }
            }
            // Renewal happens only when the caller asks for it and the service supports it.
            // Otherwise the stored or serialized string is returned unchanged.
            if (bRenewToken && SupportsRenew)
            {
                return GetRenewedSecurityTokenString(result);
            }
            return result;
        }

        public override bool IsTrustedSigningKey(AsymmetricAlgorithm signingKey)
        {
            if (!(signingKey is RSA))
            {
                return false;
            }
            if (TrustedKeys.IsEmpty)
            {
                return false;
            }
            // Only public parameters are exported, so two keys match when their exponent and
            // modulus bytes are equal, whether or not either side holds a private key.
            RSAParameters signingKeyParameters = ((RSA)signingKey).ExportParameters(includePrivateParameters: false);
            foreach (AsymmetricAlgorithm trustedKey in TrustedKeys)
            {
                RSAParameters trustedKeyParameters = ((RSA)trustedKey).ExportParameters(includePrivateParameters: false);
                if (Utils.ByteArrayEqual(signingKeyParameters.Exponent, trustedKeyParameters.Exponent) && Utils.ByteArrayEqual(signingKeyParameters.Modulus, trustedKeyParameters.Modulus))
                {
                    return true;
                }
            }
            return false;
        }

        private SecurityToken ReadToken(string securityTokenString, SecurityTokenHandlerCollection tokenHandlers)
        {
            try
            {
                using (System.IO.StringReader input = new System.IO.StringReader(securityTokenString))
                {
                    using (XmlReader reader = XmlReader.Create(input))
                    {
                        // Skips any enclosing XML up to the first SAML 2.0 Assertion element. Text
                        // with no such element fails with ArgumentException.
                        if (!reader.ReadToFollowing("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion"))
                        {
                            throw new ArgumentException("Invalid SAML assertion.");
                        }
                        return tokenHandlers.ReadToken(reader.ReadSubtree());
                    }
                }
            }
            catch (CryptographicException)
            {
                // On a cryptographic failure, the SAML 2.0 handler is looked up. If it resolves
                // issuer keys through LFDSSecurityTokenResolver, the signing key cache is
                // refreshed and the string is read again from a fresh reader. With any other
                // resolver, the original error is rethrown, and a second failure propagates.
                // SingleOrDefault throws if more than one SAML 2.0 handler is registered.
                SecurityTokenHandler securityTokenHandler = tokenHandlers.SingleOrDefault((SecurityTokenHandler h) => h is Saml2SecurityTokenHandler);
                LFDSSecurityTokenResolver tokenResolver = securityTokenHandler?.Configuration.IssuerTokenResolver as LFDSSecurityTokenResolver;
                if (tokenResolver == null)
                {
                    throw;
                }
                tokenResolver.GetIdentityService().RefreshTokenSigningKeyCache();
                using (System.IO.StringReader input2 = new System.IO.StringReader(securityTokenString))
                {
                    using (XmlReader reader2 = XmlReader.Create(input2))
                    {
                        if (!reader2.ReadToFollowing("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion"))
                        {
                            throw new ArgumentException("Invalid SAML assertion.");
                        }
                        return tokenHandlers.ReadToken(reader2.ReadSubtree());
                    }
                }
            }
        }

        /// <summary>
        /// Supplies the handlers and their configuration for a given assertion. GetClaimsPrincipal
        /// changes that configuration's clock skew, and ReadToken looks in it for the issuer token
        /// resolver.
        /// </summary>
        protected abstract SecurityTokenHandlerCollection GetSecurityTokenHandlerCollection(string samlAssertion);
    }
}
