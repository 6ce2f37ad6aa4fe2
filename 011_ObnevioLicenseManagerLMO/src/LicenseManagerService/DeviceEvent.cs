using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class DeviceEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Device Device { get; set; }
    }
}
