using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class ExportServiceManager
    {
        public Token StartExportDigSignValidationReport(string repository, string[] ids, string reportFormat, bool newthread)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            SingleExportEntryArgs args = new SingleExportEntryArgs
            {
                ExportType = ExportType.DigitalSignatursValidationReport,
                Ids = ids,
                WARepository = repo,
                ReportFormat = reportFormat,
            };
            return Start(new ExportDigSignValidationReportEntry(repo, token), args, null, false, newthread);
        }
    }
}
