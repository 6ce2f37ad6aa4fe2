using System.Linq;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class ExportServiceManager
    {
        public Token StartExportRmFilePlan(string repository, string[] ids, string reportFormat, bool newthread)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            ExportEntryArgs args = new ExportEntryArgs
            {
                ExportType = ExportType.RmManageFilePlan,
                Ids = ids,
                WARepository = repo,
                ReportFormat = reportFormat,
            };
            return Start(new ExportRmFilePlanEntry(repo, token), args, null, false, newthread);
        }

        /// <summary>Writes a printable listing report of the listing the options name.</summary>
        public Token StartExportReport(string repository, ExportReportOptions reportOptions)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            ExportEntryArgs args = new ExportEntryArgs
            {
                WARepository = repo,
                ReportOptions = reportOptions,
                Ids = reportOptions.m_ids == null ? new string[0] : reportOptions.m_ids.Select(id => id.ToString()).ToArray(),
            };
            return Start(new ExportReportEntry(repo, token), args, null, false, true);
        }

    }
}
