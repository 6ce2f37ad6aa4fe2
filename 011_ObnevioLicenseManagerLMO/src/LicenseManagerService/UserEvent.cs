using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class UserEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public string ProviderName { get; set; }
        public User User { get; set; }
    }
}
