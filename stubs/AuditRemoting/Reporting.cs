// Stand-in for the audit service's reporting object, running on the configured audit database (partial: the report site adds its members in other files).
using System.Collections.Generic;

namespace AuditRemoting
{
    public partial class Reporting : IReporting
    {
        public List<string> GetAllSQLDataBase()
        {
            return AuditDatabase.ListDatabases(AuditStore.Load().Connection, null, null);
        }
    }
}
