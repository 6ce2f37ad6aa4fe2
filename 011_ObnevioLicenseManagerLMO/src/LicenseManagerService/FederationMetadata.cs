using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class FederationMetadata
    {
        public string[] Certificates { get; set; }
        public string Endpoint { get; set; }
        public string Issuer { get; set; }
    }
}
