using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class IdentityProviderListingHelper
    {
        public bool FederationEnabled { get; set; }
        public bool IncludeCertificates { get; set; }
        public bool IncludeConfigurations { get; set; }
        public IdentityProviderType[] Types { get; set; }
    }
}
