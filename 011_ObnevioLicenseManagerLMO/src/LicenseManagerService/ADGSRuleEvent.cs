using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class ADGSRuleEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public string ProviderName { get; set; }
        public ADGSRule Rule { get; set; }
    }
}
