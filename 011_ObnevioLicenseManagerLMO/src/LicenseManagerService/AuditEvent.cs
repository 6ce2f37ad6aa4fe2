using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AuditEvent
    {
        public AuditObject AuditClass { get; set; }
        public AuditObject AuditObject { get; set; }
        public DateTime EventTime { get; set; }
        public EventType[] EventTypes { get; set; }
        public Guid EventUuid { get; set; }
        public bool IsFailureEvent { get; set; }
        public bool IsProcessPrincipal { get; set; }
        public string Name { get; set; }
        public string SID { get; set; }
    }
}
