using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class DatabaseSettingEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public Dictionary<string, string> NewValue { get; set; }
        public Dictionary<string, string> OldValue { get; set; }
    }
}
