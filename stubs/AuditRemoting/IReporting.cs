// Stand-in for the audit service's reporting interface (partial: the report site adds its members in other files).
using System.Collections.Generic;

namespace AuditRemoting
{
    public partial interface IReporting
    {
        /// <summary>The databases on the configured audit database server.</summary>
        List<string> GetAllSQLDataBase();
    }
}
