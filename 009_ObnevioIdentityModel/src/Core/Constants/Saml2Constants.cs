/*
 * Names of the SAML 2.0 assertion namespace, its prefix, and the element and attribute names used
 * in assertion queries.
 */
namespace Obnevio.IdentityModel.Core.Constants
{
    public class Saml2Constants
    {
        public const string Namespace = "urn:oasis:names:tc:SAML:2.0:assertion";
        public const string Prefix = "saml";
        public const string Assertion = "Assertion";
        public const string Conditions = "Conditions";
        public const string NotOnOrAfter = "NotOnOrAfter";
    }
}
