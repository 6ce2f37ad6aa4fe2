// Stand-in for the audit service's stored settings of one repository: its connection, date ranges, loaded days and report permissions.
using System.Collections.Generic;

namespace AuditRemoting
{
    public class RepositoryRecord
    {
        public ObnevioInfo Info = new ObnevioInfo();
        public List<DateRange> Ranges = new List<DateRange>();
        /// <summary>Days ("yyyy-MM-dd") whose audit log is in the audit database.</summary>
        public List<string> LoadedDays = new List<string>();
        public List<TrusteeInfo> Allowed = new List<TrusteeInfo>();
        public List<TrusteeInfo> Denied = new List<TrusteeInfo>();
    }
}
