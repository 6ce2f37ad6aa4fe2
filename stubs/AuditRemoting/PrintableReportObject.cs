// Stand-in for the audit service's printable report: every row of the report, from the repository's audit database.
using System.Data;

namespace AuditRemoting
{
    public class PrintableReportObject
    {
        public DataTable GetPrintableReport(RemotableOverallReportParams param)
        {
            return new Reporting().ExportToCSV(param, param.Repository);
        }
    }
}
