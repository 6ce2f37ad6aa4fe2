using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class SelfServiceLicensesEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Guid[] NewLicenses { get; set; }
    }
}
