using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class AuditQueryHelper
    {
        public bool AscendingTimeOrder { get; set; }
        public DateTime EndTime { get; set; }
        public EventType[] EventTypes { get; set; }
        public bool? IncludeFailureEvent { get; set; }
        public bool? IsApplicationAccount { get; set; }
        public bool IsSystemPrincipal { get; set; }
        public AuditObject ObjectClass { get; set; }
        public AuditObject ObjectType { get; set; }
        public string OperatorSID { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public QueryCondition[] QueryConditions { get; set; }
        public DateTime StartTime { get; set; }
    }
}
