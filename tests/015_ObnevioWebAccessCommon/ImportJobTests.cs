using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Xunit;

namespace Obnevio.Tests.Import
{
    [Collection("Web app session")]
    public class ImportJobTests
    {
        [Fact]
        public void AnUploadedFileIsImportedAsANewDocumentByAJobFollowedToItsEnd()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
                Assert.Equal("COMPLETE 100 \\Scan: 1 pages, edoc  / upload gone", site.Site.Import("scan.png", png, "Scan"));
                // An electronic file is kept as the document's file; a second import of the name gets a free one.
                Assert.Equal("COMPLETE 100 \\Report: 0 pages, edoc docx 5 / upload gone", site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report"));
                Assert.Equal("COMPLETE 100 \\Report (2): 0 pages, edoc docx 5 / upload gone", site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report"));
            }
        }
    }

    /// <summary>The import page's job in a signed-in session of the web app.</summary>
    public sealed class ImportJobDomain : WebAccessDomain
    {
        /// <summary>
        /// Keeps the file as the upload page does, starts its import into the root folder as the
        /// import service does, follows the job's progress to its end (60 s at most), and returns
        /// "state percent path: pages, edoc extension size / upload kept-or-gone".
        /// </summary>
        public string Import(string fileName, byte[] content, string name)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            WebAccessSession session = WebAccessSession.GetSessionObject(Session);
            Token upload = UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "");
            ImportParameters parameters = new ImportParameters { RepositoryName = repo.Name, Handle = upload.ToString(), DestName = name, DestFolder = "\\", ClassificationLevel = -1 };
            Token job = new ImportTask(repo, parameters).Start(session);
            ImportProgress progress = ImportServiceManager.GetCompletionStatus(job, repo);
            Stopwatch watch = Stopwatch.StartNew();
            while ((progress.importState == Import_State.UNKNOWN || progress.importState == Import_State.IN_PROGRESS) && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(50);
                progress = ImportServiceManager.GetCompletionStatus(job, repo);
            }
            string result = progress.importState + " " + progress.PercentComplete + (progress.errMessage != null ? " " + progress.errMessage : "");
            if (progress.importState == Import_State.COMPLETE)
            {
                DocumentInfo doc = Document.GetDocumentInfo(progress.importedEntryId, repo.Session);
                result += " " + doc.Path + ": " + doc.PageCount + " pages, edoc " + (doc.IsElectronicDocument ? doc.Extension + " " + doc.ElecDocumentSize : "");
            }
            return result + " / upload " + (UploadManager.GetReadOnlyFilePath(upload) != "" ? "kept" : "gone");
        }
    }
}
