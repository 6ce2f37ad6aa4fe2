using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TokenSigningCertificateEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public TokenSigningCertificate Certificate { get; set; }
    }
}
