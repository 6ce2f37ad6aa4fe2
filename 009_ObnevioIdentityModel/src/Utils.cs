/*
 * Static helpers for SAML 2.0 assertions and license XML. Most assertion helpers take the
 * assertion as a string and parse it again with XmlDocument, so callers pass raw XML rather than a
 * parsed tree. GetLfdsContextFromToken combines GetUseSslFromToken, GetAttributeFromAssertion and
 * ParseServerAddress to get a server address and realm from the issuer. Two license helpers load
 * XML from a string or a path and share one routine that imports an RSA key from a base64 CSP
 * blob. Other helpers compare byte arrays through the C runtime's memcmp, test expiry, detect a
 * WS-Federation sign-out request and wrap a token in a WS-Trust 1.3 response.
 */
using Obnevio.IdentityModel.Core.Constants;
using System;
using System.Linq;
using System.IdentityModel.Protocols.WSTrust;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.XPath;

namespace Obnevio.IdentityModel
{
    public class Utils
    {
        #region memcmp

        /// <summary>
        /// Imported from the C runtime; it returns zero when the first count bytes of both arrays
        /// are equal.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern int memcmp(byte[] a, byte[] b, UIntPtr count);

        #endregion

        #region XML

        /// <summary>
        /// Returns the markup of the one Assertion element in the SAML 2.0 namespace anywhere in
        /// the document, matched by namespace so any prefix is accepted; zero or several assertions
        /// throw.
        /// </summary>
        public static string ExtractSamlAssertion(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);

            var assertion = doc.GetElementsByTagName("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion");
            if (assertion.Count != 1)
            {
                throw new InvalidIdentityModelTokenException();
            }
            return assertion[0].OuterXml;
        }

        /// <summary>
        /// An absent attribute reads as false; a present one must be an XML Schema boolean ("true",
        /// "false", "1" or "0"), or XmlConvert throws a FormatException.
        /// </summary>
        public static bool GetBoolAttribute(XmlElement elt, string attrName)
        {
            if (!elt.HasAttribute(attrName))
            {
                return false;
            }

            return XmlConvert.ToBoolean(elt.GetAttribute(attrName));
        }

        public static string GetClaimValue(ClaimsPrincipal principal, string claimType)
        {
            // Only the first claim of the given type is used, and later claims of that type are
            // ignored.
            var claim = principal.Claims.FirstOrDefault(c => c.Type == claimType);
            if (claim != null)
            {
                return claim.Value;
            }
            return null;
        }

        /// <summary>
        /// Returns true and fills server and realm only when the first Issuer has the
        /// license-server-and-realm format; otherwise both stay null, though useSsl is still set
        /// from the token.
        /// </summary>
        public static bool GetLfdsContextFromToken(string samlAssertion, out string server, out string realm, out bool useSsl)
        {
            var doc = new XmlDocument();
            doc.LoadXml(samlAssertion);
            var namespaceManager = new XmlNamespaceManager(doc.NameTable);
            namespaceManager.AddNamespace(Saml2Constants.Prefix, Saml2Constants.Namespace);

            server = null;
            realm = null;
            useSsl = Utils.GetUseSslFromToken(samlAssertion);

            // The port claim is optional; when the attribute is absent the null-conditional yields
            // null, and ParseServerAddress then keeps the issuer address as it is.
            string licenseServerPort = Utils.GetAttributeFromAssertion(samlAssertion, "http://obnevio.com/identity/claims/licensemanagerportnumber")?.InnerText;

            // The first SAML-namespace Issuer anywhere in the document is taken.
            XmlNode issuerNode = doc.SelectSingleNode($"//{Saml2Constants.Prefix}:Issuer", namespaceManager);
            if (issuerNode != null)
            {
                var issuerElement = (XmlElement)issuerNode;
                if (issuerElement.HasAttribute("Format") && issuerElement.Attributes["Format"].Value == "urn:obnevio:names:tc:SAML:2.0:nameid-format:GarmevioLicenseServerAndRealm")
                {
                    // Issuer text is "server;realm"; text without a semicolon makes serverAndRealm[1] throw.
                    var serverAndRealm = issuerElement.InnerText.Split(';');
                    server = Utils.ParseServerAddress(serverAndRealm[0], licenseServerPort, useSsl);
                    realm = serverAndRealm[1];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Boolean.TryParse accepts only "true" or "false" in any letter case, with surrounding
        /// whitespace allowed, so a missing claim, "1" or other text all give false.
        /// </summary>
        public static bool GetUseSslFromToken(string samlAssertion)
        {
            string useSslText = Utils.GetAttributeFromAssertion(samlAssertion, "http://obnevio.com/identity/claims/licensemanagerusessl")?.InnerText;
            if (!Boolean.TryParse(useSslText, out bool useSsl))
            {
                useSsl = false;
            }
            return useSsl;
        }

        /// <summary>
        /// Searches only the direct children of the document's first node and compares full node
        /// names, prefix included, so the statement and its attributes match only when unprefixed;
        /// returns the first Attribute whose Name equals attrName, or null.
        /// </summary>
        internal static XmlNode GetAttributeFromAssertion(string assertionStr, string attrName)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(assertionStr);
            XmlNode assertion = doc.FirstChild;
            XmlNode attributeStatement = null;
            foreach (XmlNode child in assertion.ChildNodes)
            {
                if (child.Name == "AttributeStatement")
                {
                    attributeStatement = child;
                    break;
                }
            }

            if (attributeStatement == null)
            {
                return null;
            }

            XmlNode attribute = null;
            foreach (XmlNode child in attributeStatement.ChildNodes)
            {
                if (child.Name == "Attribute" && child.Attributes["Name"].Value == attrName)
                {
                    attribute = child;
                    break;
                }
            }

            return attribute;
        }

        /// <summary>
        /// Without SSL or without a port, the address is returned unchanged; otherwise the text
        /// after the first colon is dropped and the claim's port appended, so "srv:80" with port
        /// "443" becomes "srv:443".
        /// </summary>
        internal static string ParseServerAddress(string originalAddress, string port, bool useSsl)
        {
            if (!useSsl || string.IsNullOrEmpty(port))
            {
                return originalAddress;
            }

            return originalAddress.Split(':')[0] + ":" + port;
        }

        /// <summary>
        /// Takes the first SAML-namespace AttributeStatement and returns the text of the first
        /// AttributeValue of the session-key attribute, or null when the statement, the attribute
        /// or a value is missing.
        /// </summary>
        public static string GetSessionKeyClaim(string samlAssertion)
        {
            var doc = new XmlDocument();
            doc.LoadXml(samlAssertion);
            var namespaceManager = new XmlNamespaceManager(doc.NameTable);
            namespaceManager.AddNamespace(Saml2Constants.Prefix, Saml2Constants.Namespace);

            XmlNode attributeStatementNode = doc.SelectSingleNode($"//{Saml2Constants.Prefix}:AttributeStatement", namespaceManager);

            if (attributeStatementNode == null)
            {
                return null;
            }

            var attributeStatement = (XmlElement)attributeStatementNode;
            foreach (XmlElement child in attributeStatement.ChildNodes)
            {
                // LocalName matching accepts any prefix, and the namespace of each child is not
                // checked here.
                if (child.LocalName == "Attribute")
                {
                    if (child.Attributes["Name"].Value != "http://obnevio.com/identity/claims/sessionkey")
                    {
                        continue;
                    }

                    foreach (XmlElement grandchild in child.ChildNodes)
                    {
                        if (grandchild.LocalName == "AttributeValue")
                        {
                            return grandchild.InnerText;
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region License

        /// <summary>
        /// Parses license XML given as text, then hands the document to the shared key loader.
        /// </summary>
        public static AsymmetricAlgorithm GetTokenSigningKeyFromLicense(string xmlLicense)
        {
            var licenseDoc = new XmlDocument();
            licenseDoc.LoadXml(xmlLicense);

            return Utils.GetTokenSigningKeyFromLicenseXml(licenseDoc);
        }

        /// <summary>
        /// Loads the license from a path or URI accepted by XmlDocument.Load, then uses the shared
        /// key loader.
        /// </summary>
        public static AsymmetricAlgorithm GetTokenSigningKeyFromLicenseFile(string licensePath)
        {
            var licenseDoc = new XmlDocument();
            licenseDoc.Load(licensePath);

            return Utils.GetTokenSigningKeyFromLicenseXml(licenseDoc);
        }

        /// <summary>
        /// Requires exactly one TokenSigningKey element anywhere in the document, with non-empty
        /// text. It decodes that text from base64 and imports it as an RSA CSP blob into a new
        /// provider, which the caller owns and disposes.
        /// </summary>
        public static AsymmetricAlgorithm GetTokenSigningKeyFromLicenseXml(XmlDocument doc)
        {
            var tokenSigningKeyNodes = doc.GetElementsByTagName("TokenSigningKey");
            if (tokenSigningKeyNodes == null || tokenSigningKeyNodes.Count != 1)
            {
                throw new InvalidLicenseException();
            }
            if (!(tokenSigningKeyNodes[0] is XmlElement tokenSigningKeyNode) || string.IsNullOrEmpty(tokenSigningKeyNode.InnerText))
            {
                throw new InvalidLicenseException();
            }

            // FromBase64String throws a FormatException on text that is not base64, and
            // ImportCspBlob throws a CryptographicException when the bytes are not a valid key
            // blob.
            byte[] tokenSigningKeyBuf = Convert.FromBase64String(tokenSigningKeyNode.InnerText);
            var provider = new RSACryptoServiceProvider();
            provider.ImportCspBlob(tokenSigningKeyBuf);
            return provider;
        }

        #endregion

        /// <summary>
        /// The same reference, including two nulls, is equal, while a single null or unequal
        /// lengths are unequal. memcmp therefore runs only on equal-length arrays, and two empty
        /// arrays pass count zero, which returns zero.
        /// </summary>
        public static bool ByteArrayEqual(byte[] a, byte[] b)
        {
            if (a == b)
            {
                return true;
            }

            if (a == null || b == null || a.Length != b.Length)
            {
                return false;
            }

            return memcmp(a, b, (UIntPtr)a.Length) == 0;
        }

        /// <summary>
        /// The token is expired when any Conditions element under the single assertion has a
        /// NotOnOrAfter the current UTC time has passed; conditions without that attribute are
        /// skipped, and having none means not expired.
        /// </summary>
        public static bool IsSamlTokenExpired(string samlAssertion)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(samlAssertion);

            var assertion = doc.GetElementsByTagName("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion");
            if (assertion.Count != 1)
            {
                throw new InvalidIdentityModelTokenException();
            }

            var assertionElement = (XmlElement)assertion[0];
            var conditions = assertionElement.GetElementsByTagName("Conditions", "urn:oasis:names:tc:SAML:2.0:assertion");
            foreach (var condition in conditions)
            {
                var conditionElement = (XmlElement)condition;
                string conditionNotOnOrAfter = conditionElement.GetAttribute("NotOnOrAfter");
                if (!string.IsNullOrEmpty(conditionNotOnOrAfter))
                {
                    // Parse turns text with a Z or offset into local time and ToUniversalTime
                    // brings it back to UTC, while text with neither is taken as local time;
                    // unreadable text throws a FormatException.
                    DateTime tokenNotOnOrAfter = DateTime.Parse(conditionNotOnOrAfter).ToUniversalTime();
                    // The comparison is strict, so the exact NotOnOrAfter instant still counts as
                    // valid.
                    if (DateTime.UtcNow > tokenNotOnOrAfter)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Without a current HTTP context or request the answer is false; otherwise the wa query
        /// value must exactly equal the WS-Federation sign-out action.
        /// </summary>
        public static bool IsWSignoutRequest()
        {
            if (HttpContext.Current == null || HttpContext.Current.Request == null)
            {
                return false;
            }
            // Unvalidated reads the query string without ASP.NET request validation.
            return HttpContext.Current.Request.Unvalidated.QueryString["wa"] == "wsignout1.0";
        }

        /// <summary>
        /// Parses the token and wraps its root element as the requested token of a WS-Trust 1.3
        /// response with the SAML 2.0 token type. It then serializes that response without an XML
        /// declaration and returns the markup.
        /// </summary>
        public static string WrapTokenXmlInRSTR(string xmlToken)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlToken);

            RequestSecurityTokenResponse rstr = new RequestSecurityTokenResponse();
            rstr.TokenType = "http://docs.oasis-open.org/wss/oasis-wss-saml-token-profile-1.1#SAMLV2.0";
            rstr.RequestedSecurityToken = new RequestedSecurityToken(doc.DocumentElement);

            var rstrSerializer = new WSTrust13ResponseSerializer();
            StringBuilder rstrSb = new StringBuilder();
            XmlWriterSettings omitDeclaration = new XmlWriterSettings();
            omitDeclaration.OmitXmlDeclaration = true;
            // Disposing the writer flushes buffered output, so the builder is read only after the
            // using block ends.
            using (var rstrWriter = XmlWriter.Create(rstrSb, omitDeclaration))
            {
                rstrSerializer.WriteXml(rstr, rstrWriter, new WSTrustSerializationContext());
            }

            return rstrSb.ToString();
        }
    }
}
