using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TrusteeClaimsEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public TrusteeClaims Claims { get; set; }
        public bool IsGroup { get; set; }
        public bool IsUser { get; set; }
        public string TrusteeName { get; set; }
        public string TrusteeSID { get; set; }
    }
}
