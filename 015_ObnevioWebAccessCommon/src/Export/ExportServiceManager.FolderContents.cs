using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public partial class ExportServiceManager
    {
        /// <summary>
        /// Exports the contents of the folders (or of the search's results) as one zip, with the
        /// listing report of the options beside them when given.
        /// </summary>
        public Token StartExportFolderContents(string repository, string[] ids, Search search, bool includeSubfolders,
            Listings.RecordsSubview subview, ExportFolderContentsOptions options, string parentFolderName, ExportReportOptions reportOptions)
        {
            WARepository repo = GetRepository(repository);
            Token token = Token.NewToken();
            SingleExportEntryArgs args = new SingleExportEntryArgs
            {
                ExportType = ExportType.FolderContents,
                Ids = ids,
                WARepository = repo,
                SearchObj = search,
                Subview = subview,
                ReportOptions = reportOptions,
            };
            return Start(new ExportFolderContentsJob(repo, token, options, includeSubfolders, parentFolderName), args, null, false, true);
        }
    }
}
