using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class TokenEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public string IPAddress { get; set; }
        public User User { get; set; }
    }
}
