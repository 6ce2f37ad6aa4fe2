/*
 * Declares delegate signatures for formatting report file names and report list rows from column
 * data.
 */
using Obnevio.RepositoryAccess;
using Obnevio.Client.ClientHelper;

namespace Obnevio.Client.ClientHelper
{
    public delegate string FormatReportFileName(string baseName);
    public delegate string ReportListRowFormatter(string[] columnNames, string[] columnData);
}
