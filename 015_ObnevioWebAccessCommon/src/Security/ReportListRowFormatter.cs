/*
 * Delegate that formats one report row from column-name and column-data arrays.
 */
namespace Obnevio.WebAccess.Common.Security;

public delegate string ReportListRowFormatter(string[] columnNames, string[] columnData);
