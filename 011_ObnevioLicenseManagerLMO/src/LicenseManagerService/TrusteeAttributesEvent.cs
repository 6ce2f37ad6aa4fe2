using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TrusteeAttributesEvent
    {
        public TrusteeAttributes Attributes { get; set; }
        public AuditEvent AuditEvent { get; set; }
        public bool IsGroup { get; set; }
        public bool IsUser { get; set; }
        public string TrusteeName { get; set; }
        public string TrusteeSID { get; set; }
    }
}
