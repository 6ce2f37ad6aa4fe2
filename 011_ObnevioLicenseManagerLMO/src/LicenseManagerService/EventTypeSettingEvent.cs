using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class EventTypeSettingEvent
    {
        public AuditEvent AuditEvent { get; set; }
        public int EventType { get; set; }
        public EventTypeSetting NewSetting { get; set; }
        public EventTypeSetting OldSetting { get; set; }
    }
}
