// Stand-in for the audit service's chart data: events of the report counted by x value (and series value), from the repository's audit database.
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace AuditRemoting
{
    public class ChartControlObject
    {
        /// <summary>
        /// Counts by a SQL expression of the report site (a date cut to the hour or day); an
        /// empty series value is replaced by the given SQL literal.
        /// </summary>
        public List<RemotableDatum> QueryData(RemotableOverallReportParams param, string xAxis, RemotableDataField series, string seriesDefault)
        {
            return Query(param, xAxis, series, seriesDefault);
        }

        /// <summary>Counts by a column; empty values are replaced by the given SQL literals.</summary>
        public List<RemotableDatum> QueryData(RemotableOverallReportParams param, RemotableDataField xAxis, RemotableDataField series, string xAxisDefault, string seriesDefault)
        {
            return Query(param, "COALESCE(" + AuditReportDatabase.Column(xAxis.FieldID) + ", " + xAxisDefault + ")", series, seriesDefault);
        }

        private static List<RemotableDatum> Query(RemotableOverallReportParams param, string xAxis, RemotableDataField series, string seriesDefault)
        {
            var data = new List<RemotableDatum>();
            using (DbConnection connection = AuditReportDatabase.Open(param.Repository))
            using (DbCommand command = connection.CreateCommand())
            {
                string seriesColumn = series == null ? "" : ", COALESCE(" + AuditReportDatabase.Column(series.FieldID) + ", " + seriesDefault + ")";
                command.CommandText = "SELECT " + xAxis + seriesColumn + ", COUNT(*) FROM all_events WHERE " + Reporting.Where(param, command)
                    + (series == null ? " GROUP BY 1 ORDER BY 1" : " GROUP BY 1, 2 ORDER BY 1, 2");
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int last = reader.FieldCount - 1;
                        data.Add(new RemotableDatum
                        {
                            XAxis = reader.GetValue(0),
                            Series = series == null ? null : reader.GetValue(1),
                            Value = Convert.ToInt32(reader.GetValue(last)),
                        });
                    }
                }
            }
            return data;
        }
    }
}
