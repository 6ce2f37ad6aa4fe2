// Stand-in for the audit service's repository user search: the trustees found in the repository's audit data.
using System.Data;
using System.Data.Common;

namespace AuditRemoting
{
    public class TrusteePickerCtrlObject
    {
        /// <summary>A table of that name with a "trustee" column: the trustees whose name contains the text.</summary>
        public DataTable FillLFUsers(string repository, string searchString, string tableName)
        {
            var table = new DataTable(tableName);
            using (DbConnection connection = AuditReportDatabase.Open(repository))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT DISTINCT trustee FROM audit_event WHERE trustee LIKE '%' || @text || '%' ORDER BY trustee";
                AuditReportDatabase.AddParameter(command, "text", searchString ?? "");
                using (DbDataReader reader = command.ExecuteReader())
                    table.Load(reader);
            }
            return table;
        }
    }
}
