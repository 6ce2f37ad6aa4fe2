// Stand-in for the audit service's reporting interface: the report site's report pages, counts, exports and column lists.
using System.Data;

namespace AuditRemoting
{
    public partial interface IReporting
    {
        /// <summary>One page (1-based) of the report; a page size of 0 gives every row, numRows above 0 at most that many.</summary>
        DataTable GetReport(RemotableOverallReportParams param, string repository, int pageIndex, int pageSize, int numRows);
        int GetRecordCount(RemotableOverallReportParams param, string repository);
        DataTable ExportToCSV(RemotableOverallReportParams param, string repository);
        /// <summary>An empty table with the columns of one audit table of the repository's audit database.</summary>
        DataTable GetTableColumns(string repository, string table);
    }
}
