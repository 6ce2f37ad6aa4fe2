using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SamlRequestParameters
    {
        public string SamlEndpoint { get; set; }
        public string SamlEndpointBindingType { get; set; }
        public string SamlRequest { get; set; }
    }
}
