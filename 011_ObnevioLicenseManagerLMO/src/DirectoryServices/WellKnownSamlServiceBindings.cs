namespace Obnevio.LicenseManager.LMO.DirectoryServices {
    
    
    /// <summary>
    /// These must match the SAML 2.0 binding URNs exactly. Any change in spelling or case gives a
    /// different URI.
    /// </summary>
    public class WellKnownSamlServiceBindings {
        
        /// <summary>
        /// Well-known Saml POST binding URN
        /// </summary>
        public const string SamlPostBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST";

        /// <summary>
        /// Well-known Saml Redirect binding URN
        /// </summary>
        public const string SamlRedirectBinding = "urn:oasis:names:tc:SAML:2.0:bindings:HTTP-Redirect";
    }
}
