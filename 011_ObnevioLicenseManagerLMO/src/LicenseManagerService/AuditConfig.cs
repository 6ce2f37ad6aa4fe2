using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AuditConfig
    {
        public string AuditQueueHost { get; set; }
        public string AuditQueueName { get; set; }
        public string AuditQueuePassword { get; set; }
        public string AuditQueueUsername { get; set; }
        public string AuditQueueVirtualHost { get; set; }
        public string AuditServiceHost { get; set; }
        public int AuditType { get; set; }
        public bool EnableRecording { get; set; }
        public bool EnableTrim { get; set; }
        public int ExpirationPeriod { get; set; }
        public TimeUnitType ExpirationUnit { get; set; }
        public int FrequencyPeriod { get; set; }
        public TimeUnitType FrequencyUnit { get; set; }
        public DateTime LastTrimTime { get; set; }
        public int ScheduleHour { get; set; }
    }
}
