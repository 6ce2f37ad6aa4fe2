using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TokenSigningCertificate
    {
        public DateTime? Expiration { get; set; }
        public string Notes { get; set; }
        public int ProviderID { get; set; }
        public string Subject { get; set; }
        public string Thumbprint { get; set; }
    }
}
