using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Dialogs;
using Obnevio.Tests.Support;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Xunit;

namespace Obnevio.Tests.ExportDisplay
{
    /// <summary>The export page (ExportDisplay.aspx) starting its jobs in a browser session that begins behind the licence check.</summary>
    [Collection("Web app session")]
    public class ExportDisplayTests
    {
        private const string Repo = WebAccessSite<ExportDisplayDomain>.Repository;

        [Fact]
        public void TheFolderContentsExportZipsTheFoldersDocumentsWithTheirBytesForDownload()
        {
            using (var site = new WebAccessSite<ExportDisplayDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<ExportDisplayDomain>.Password);
                int folder = site.Site.CreateFolder(1, "Projects");
                site.Site.CreateDocument(folder, "Budget", "budget 2027");
                int sub = site.Site.CreateFolder(folder, "Old");
                site.Site.CreateDocument(sub, "Minutes", "minutes");
                site.Site.CreateFolder(folder, "Empty");

                // The page asked for the file's name with its extension.
                string result = site.Site.ExportFolderContents(folder, "Projects.zip");
                string[] parts = result.Split(new[] { '|' }, 3);
                Assert.True(parts.Length == 3, result);
                Assert.Equal("application/zip", parts[0]);
                Assert.Equal("attachment; filename=\"Projects.zip\"", parts[1]);
                using (var zip = new ZipArchive(new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(parts[2]))))
                {
                    Assert.Equal(new[] { "Projects/Budget.txt", "Projects/Empty/", "Projects/Old/Minutes.txt" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
                    Assert.Equal("budget 2027", new StreamReader(zip.GetEntry("Projects/Budget.txt").Open()).ReadToEnd());
                    Assert.Equal("minutes", new StreamReader(zip.GetEntry("Projects/Old/Minutes.txt").Open()).ReadToEnd());
                }
            }
        }

        [Fact]
        public void TheImageZipExportTakesTheSettingsStoredInTheSession()
        {
            using (var site = new WebAccessSite<ExportDisplayDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<ExportDisplayDomain>.Password);
                int letter = site.Site.CreatePagedDocument(1, "Letter", "page one");

                // The stored format is PDF (3), so the document with a text page counts, though the request names no format;
                // the export then ends in the refusal of image zips (no job for them).
                string result = site.Site.ExportImageZipFromSession("{\"repository\":\"" + Repo + "\",\"ids\":[\"" + letter + "\"],\"pages\":[\"1\"],"
                    + "\"format\":\"3\",\"watermark\":\"Draft\",\"password\":[\"\"],\"tagWatermark\":[\"\"],\"versions\":[\"1\"]}");
                Assert.Equal("DOWNLOAD_FILE_FORMATTER 1 EXPORTTYPE_ImageZip|500 {\"Message\":\"Export type ImageZip is not supported\",\"ExceptionType\":\"System.NotSupportedException\",\"ErrorCode\":-1}", result);
            }
        }
    }

    /// <summary>Runs ExportDisplay.aspx and GetExportFile.aspx in the session as the web server would; results come back as text.</summary>
    public sealed class ExportDisplayDomain : WebAccessDomain
    {
        private WARepository Repo { get { return Repository(WebAccessSite<ExportDisplayDomain>.Repository); } }

        public int CreateFolder(int parentId, string name)
        {
            var folder = new FolderInfo(Repo.Session);
            folder.Create(Folder.GetFolderInfo(parentId, Repo.Session), name, EntryNameOption.None);
            return folder.Id;
        }

        public int CreateDocument(int folderId, string name, string text)
        {
            byte[] content = Encoding.UTF8.GetBytes(text);
            var doc = new DocumentInfo(Repo.Session);
            doc.Create(Folder.GetFolderInfo(folderId, Repo.Session), name, "DEFAULT", EntryNameOption.None);
            using (Stream s = doc.WriteEdoc("text/plain", content.Length))
            {
                s.Write(content, 0, content.Length);
            }
            doc.SetExtension("txt");
            return doc.Id;
        }

        public int CreatePagedDocument(int folderId, string name, string text)
        {
            var doc = new DocumentInfo(Repo.Session);
            doc.Create(Folder.GetFolderInfo(folderId, Repo.Session), name, "DEFAULT", EntryNameOption.None);
            doc.AppendPage().WriteTextData(text);
            return doc.Id;
        }

        /// <summary>
        /// The settings (JSON) are stored in the session's information under a key, and ExportDisplay.aspx?t=7&amp;tok=key (the
        /// image zip export) starts the export with them: "the page's message|status and body of the answer".
        /// </summary>
        public string ExportImageZipFromSession(string settings)
        {
            WebAccessSessionInfo info = WebAccessSessionInfo.GetCachedSessionInfo(Session.SessionID);
            info.ExportSettings["k1"] = settings;
            info.Save();
            var page = new ExportDisplayMarkup();
            var worker = new CapturingWorkerRequest("/ExportDisplay.aspx", "r=" + WebAccessSite<ExportDisplayDomain>.Repository + "&t=" + (int)ExportType.ImageZip + "&tok=k1");
            string failed = Run(page, worker);
            return page.Message + "|" + (failed ?? worker.Status + " " + Encoding.UTF8.GetString(worker.Body.ToArray()));
        }

        /// <summary>
        /// ExportDisplay.aspx?r=&amp;t=9&amp;i=&amp;f= (the folder contents export) starts the job; it
        /// is waited for and downloaded through GetExportFile.aspx: "content type|content disposition|zip (Latin-1 text)", or how it ended.
        /// </summary>
        public string ExportFolderContents(int folderId, string folderName)
        {
            var page = new ExportDisplayMarkup();
            string query = "r=" + WebAccessSite<ExportDisplayDomain>.Repository + "&t=" + (int)ExportType.FolderContents + "&i=" + folderId + "&f=" + folderName;
            string failed = Run(page, "/ExportDisplay.aspx", query);
            if (failed != null)
            {
                return failed;
            }
            string token = ((Obnevio.WebAccess.ExportDisplay.DialogData)page.DialogMaster.DialogData).exportToken;
            DateTime until = DateTime.Now.AddSeconds(60);
            ExportEntry entry;
            while ((entry = ExportServiceManager.Instance.GetExportEntry(Token.Parse(token), Repo, true)).Status.State != ExportState.EXPORTED
                && entry.Status.State != ExportState.FAILED && DateTime.Now < until)
            {
                System.Threading.Thread.Sleep(100);
            }
            if (entry.Status.State != ExportState.EXPORTED)
            {
                return entry.Status.State + ": " + entry.Status.FailMsg;
            }
            var worker = new CapturingWorkerRequest("/Dialogs/Export/GetExportFile.aspx", "token=" + token + "&repo=" + WebAccessSite<ExportDisplayDomain>.Repository);
            failed = Run(new Obnevio.WebAccess.Dialogs.Export.GetExportFile(), worker);
            if (failed != null)
            {
                return failed;
            }
            string disposition;
            worker.Headers.TryGetValue("Content-Disposition", out disposition);
            return m_contentType + "|" + disposition + "|" + Encoding.GetEncoding("ISO-8859-1").GetString(worker.Body.ToArray());
        }

        private string m_contentType;

        private string Run(Page page, string path, string query)
        {
            return Run(page, new CapturingWorkerRequest(path, query));
        }

        /// <summary>The page answers a request of this browser session; null, or the exception as text.</summary>
        private string Run(IHttpHandler page, CapturingWorkerRequest worker)
        {
            BeginRequest();
            HttpContext context = new HttpContext(worker);
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                page.ProcessRequest(context);
                context.Response.Flush();
                m_contentType = context.Response.ContentType;
                return null;
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>ExportDisplay.aspx's markup: its label and the dialog master page it names.</summary>
        private sealed class ExportDisplayMarkup : Obnevio.WebAccess.ExportDisplay
        {
            public ExportDisplayMarkup()
            {
                lblMsg = new System.Web.UI.WebControls.Label();
                DialogMaster = new DialogDomain.DialogMasterMarkup();
                typeof(Page).GetField("masterPageFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, "~/Dialogs/AngularMasterDialog.Master");
                typeof(Page).GetField("masterPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, DialogMaster);
            }

            public DialogDomain.DialogMasterMarkup DialogMaster { get; }

            public string Message { get { return lblMsg.Text; } }
        }
    }
}
