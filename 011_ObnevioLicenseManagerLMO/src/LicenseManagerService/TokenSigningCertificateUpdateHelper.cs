using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TokenSigningCertificateUpdateHelper
    {
        public int ProviderID { get; set; }
        public string Thumbprint { get; set; }
        public string Notes { get; set; }
    }
}
