namespace Obnevio.IdentityModel
{
    /// <summary>
    /// Where and how to send the SAML request of an identity provider's login form.
    /// </summary>
    public class SamlRequestParameters
    {
        public string Endpoint { get; set; }

        public string EndpointBindingType { get; set; }

        public string SamlRequest { get; set; }
    }
}
