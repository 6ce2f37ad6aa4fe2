// Stand-in for the audit service's reporting object: runs the report site's reports on the repository's audit database (all_events), with the site's conditions as given.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace AuditRemoting
{
    public partial class Reporting
    {
        public DataTable GetReport(RemotableOverallReportParams param, string repository, int pageIndex, int pageSize, int numRows)
        {
            using (DbConnection connection = AuditReportDatabase.Open(repository))
            using (DbCommand command = connection.CreateCommand())
            {
                string ranked = Select(param, command, true);
                if (ranked == null) return new DataTable();
                var sql = new StringBuilder("SELECT * FROM (" + ranked + ") ranked");
                if (pageSize > 0)
                    sql.AppendFormat(" WHERE cur_rank_ BETWEEN {0} AND {1}", (pageIndex - 1) * pageSize + 1, pageIndex * pageSize);
                sql.Append(" ORDER BY cur_rank_");
                if (numRows > 0) sql.Append(" LIMIT " + numRows);
                command.CommandText = sql.ToString();
                return Read(command);
            }
        }

        public int GetRecordCount(RemotableOverallReportParams param, string repository)
        {
            using (DbConnection connection = AuditReportDatabase.Open(repository))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM all_events WHERE " + Where(param, command);
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>Every row of the report, in its order.</summary>
        public DataTable ExportToCSV(RemotableOverallReportParams param, string repository)
        {
            using (DbConnection connection = AuditReportDatabase.Open(repository))
            using (DbCommand command = connection.CreateCommand())
            {
                string ranked = Select(param, command, false);
                if (ranked == null) return new DataTable();
                command.CommandText = ranked;
                return Read(command);
            }
        }

        public DataTable GetTableColumns(string repository, string table)
        {
            using (DbConnection connection = AuditReportDatabase.Open(repository))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT table_name FROM information_schema.tables WHERE table_schema = 'public' AND table_name = @table";
                AuditReportDatabase.AddParameter(command, "table", table);
                if (command.ExecuteScalar() == null) throw new ArgumentException("The audit database has no table " + table + ".");
                command.Parameters.Clear();
                command.CommandText = "SELECT * FROM " + AuditReportDatabase.Column(table) + " WHERE 1 = 0";
                using (DbDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    var columns = new DataTable(table);
                    foreach (DataRow column in reader.GetSchemaTable().Rows)
                        columns.Columns.Add((string)column["ColumnName"], (Type)column["DataType"]);
                    return columns;
                }
            }
        }

        /// <summary>
        /// The selected columns and their rank in the report's sort order (a sort column must be
        /// selected; else the first column sorts), as cur_rank_; null without columns.
        /// </summary>
        private static string Select(RemotableOverallReportParams param, DbCommand command, bool withRank)
        {
            List<string> columns = param.SelectedFields.Select(f => f.FieldID).Distinct().ToList();
            if (columns.Count == 0) return null;
            string order = SortTerm(columns, param.PrimarySortColumn, param.PrimarySortDir) ?? AuditReportDatabase.Column(columns[0]) + " ASC";
            string secondary = SortTerm(columns, param.SecondarySortColumn, param.SecondarySortDir);
            if (secondary != null && param.SecondarySortColumn != param.PrimarySortColumn) order += ", " + secondary;
            string list = string.Join(", ", columns.Select(AuditReportDatabase.Column));
            string where = Where(param, command);
            return withRank
                ? "SELECT " + list + ", ROW_NUMBER() OVER (ORDER BY " + order + ") AS cur_rank_ FROM all_events WHERE " + where
                : "SELECT " + list + " FROM all_events WHERE " + where + " ORDER BY " + order;
        }

        private static string SortTerm(List<string> columns, string column, string direction)
        {
            if (string.IsNullOrEmpty(column) || !columns.Contains(column)) return null;
            return AuditReportDatabase.Column(column) + (string.Equals(direction, "DESC", StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC");
        }

        /// <summary>The selected event types and the site's conditions, with their parameters bound.</summary>
        internal static string Where(RemotableOverallReportParams param, DbCommand command)
        {
            var where = new StringBuilder();
            List<int> types = param.EventSelection.EventTypes;
            if (types.Count > 0)
            {
                where.Append("event_type IN (");
                for (int i = 0; i < types.Count; i++)
                {
                    where.Append(i == 0 ? "@type" : ", @type").Append(i);
                    AuditReportDatabase.AddParameter(command, "type" + i, types[i]);
                }
                where.Append(")");
            }
            else
            {
                where.Append("1 = 1");
            }
            int next = 1;
            foreach (string condition in param.Conditions)
                where.Append(" AND (").Append(AuditReportDatabase.NameMarkers(condition, ref next)).Append(")");
            for (int i = 1; i < next; i++)
                AuditReportDatabase.AddParameter(command, "param" + i, param.Parameters["param" + i]);
            return where.ToString();
        }

        private static DataTable Read(DbCommand command)
        {
            var table = new DataTable();
            using (DbDataReader reader = command.ExecuteReader())
                table.Load(reader);
            return table;
        }
    }
}
