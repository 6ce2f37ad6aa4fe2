using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class STSSettings
    {
        public string DisplayName { get; set; }
        public string[] HostAliases { get; set; }
        public int ID { get; set; }
        public string SamlEndpoint { get; set; }
        public string SamlIdpDiscoveryEndpoint { get; set; }
        public string SamlSingleLogoutEndpoint { get; set; }
    }
}
