using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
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
        private const string HelloPdf = "JVBERi0xLjQKMSAwIG9iago8PCAvVHlwZSAvQ2F0YWxvZyAvUGFnZXMgMiAwIFIgPj4KZW5kb2JqCjIgMCBvYmoKPDwgL1R5cGUgL1BhZ2VzIC9LaWRzIFszIDAgUl0gL0NvdW50IDEgPj4KZW5kb2JqCjMgMCBvYmoKPDwgL1R5cGUgL1BhZ2UgL1BhcmVudCAyIDAgUiAvTWVkaWFCb3ggWzAgMCAyMDAgMjAwXSAvQ29udGVudHMgNCAwIFIgL1Jlc291cmNlcyA8PCAvRm9udCA8PCAvRjEgNSAwIFIgPj4gPj4gPj4KZW5kb2JqCjQgMCBvYmoKPDwgL0xlbmd0aCA0MCA+PgpzdHJlYW0KQlQgL0YxIDEyIFRmIDIwIDEwMCBUZCAoSGVsbG8gUERGKSBUaiBFVAplbmRzdHJlYW0KZW5kb2JqCjUgMCBvYmoKPDwgL1R5cGUgL0ZvbnQgL1N1YnR5cGUgL1R5cGUxIC9CYXNlRm9udCAvSGVsdmV0aWNhID4+CmVuZG9iagp4cmVmCjAgNgowMDAwMDAwMDAwIDY1NTM1IGYgCjAwMDAwMDAwMDkgMDAwMDAgbiAKMDAwMDAwMDA1OCAwMDAwMCBuIAowMDAwMDAwMTE1IDAwMDAwIG4gCjAwMDAwMDAyNDEgMDAwMDAgbiAKMDAwMDAwMDMzMSAwMDAwMCBuIAp0cmFpbGVyCjw8IC9TaXplIDYgL1Jvb3QgMSAwIFIgPj4Kc3RhcnR4cmVmCjQwMQolJUVPRgo=";

        [Fact]
        public void AnUploadedFileIsImportedAsANewDocumentByAJobFollowedToItsEnd()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
                Assert.Equal("COMPLETE 100 \\Scan: 1 pages, edoc  / upload gone", site.Site.Import("scan.png", png, "Scan"));
                // A PDF is kept as the electronic file, with a page a PDF page.
                Assert.Equal("COMPLETE 100 \\Hello: 1 pages, edoc pdf 584 / upload gone", site.Site.Import("hello.pdf", Convert.FromBase64String(HelloPdf), "Hello"));
                // An electronic file is kept as the document's file; a second import of the name gets a free one.
                Assert.Equal("COMPLETE 100 \\Report: 0 pages, edoc docx 5 / upload gone", site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report"));
                Assert.Equal("COMPLETE 100 \\Report (2): 0 pages, edoc docx 5 / upload gone", site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report"));
                // The file's extension stays with it, whether or not its type names one.
                Assert.Equal("COMPLETE 100 \\Pump log: 0 pages, edoc csv 9 / upload gone", site.Site.Import("pump-log.csv", System.Text.Encoding.UTF8.GetBytes("p1,7\np2,9"), "Pump log"));
            }
        }

        [Fact]
        public void TheImportPageStartsAnImportThroughTheImportServiceAndFollowsItToItsEnd()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                // The text's lines go to the document's one page.
                Assert.Equal("COMPLETE \\Notes: 1 pages: first line|second line", site.Site.ImportThroughService("notes.txt", System.Text.Encoding.UTF8.GetBytes("first line\r\nsecond line"), "Notes"));
            }
        }

        [Fact]
        public void TheImportPageChecksTheNameAndPreviewsAnUploadedMailAndItsMetadataThroughTheImportService()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report");
                string conflict = site.Site.CallImportService("CheckNameConflict", "{\"repoName\":\"Repo\",\"origName\":\"report\",\"folderId\":1,\"folderPath\":\"\"}");
                Assert.Contains("\"ConflictExists\":true", conflict);
                Assert.Contains("\"NameSuggestion\":\"report (2)\"", conflict);
                Assert.Contains("\"ConflictExists\":false", site.Site.CallImportService("CheckNameConflict", "{\"repoName\":\"Repo\",\"origName\":\"Other\",\"folderId\":1,\"folderPath\":\"\"}"));
                string mail = "From: \"Ann Smith\" <ann@example.org>\r\nTo: Bob Jones <bob@example.org>\r\nSubject: Figures\r\nDate: Tue, 3 Mar 2026 10:14:00 +0000\r\n"
                    + "Content-Type: text/plain; charset=utf-8\r\n\r\nThe quarterly figures are attached.\r\n";
                string preview = site.Site.PreviewMail("figures.eml", System.Text.Encoding.UTF8.GetBytes(mail), 15);
                Assert.Contains("\"from\":\"Ann Smith \\u003cann@example.org\\u003e\"", preview);
                Assert.Contains("\"to\":\"Bob Jones\"", preview);
                Assert.Contains("\"subject\":\"Figures\"", preview);
                Assert.Contains("\"body\":\"The quarterly f\"", preview);
                Assert.Contains("\"error\":\"\"", preview);
                // The user's mail import settings give the mail's subject, cut to the field's length, to the template's field.
                string changes = site.Site.MailMetadata("figures.eml", System.Text.Encoding.UTF8.GetBytes(mail.Replace("Subject: Figures", "Subject: Quarterly figures")));
                Assert.Contains("\"fieldChanges\":[{\"fieldId\":", changes);
                Assert.Contains("\"value\":\"Quarterly\"", changes);
            }
        }

        [Fact]
        public void AnImportGivesTheDocumentTheMetadataTheUserChose()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                Assert.Equal("COMPLETE 100 \\Inv: 1 pages, edoc  / upload gone / Invoice: Acme",
                    site.Site.ImportWithMetadata("inv.txt", System.Text.Encoding.UTF8.GetBytes("invoice"), "Inv", "Acme"));
            }
        }

        [Fact]
        public void AFileImportedAsANewVersionIsCheckedInAsTheDocumentsNextVersion()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report");
                Assert.Equal("COMPLETE 100 \\Report: 0 pages, edoc docx 11 versions 1:,2:second / upload gone",
                    site.Site.ImportNewVersion("report.docx", System.Text.Encoding.UTF8.GetBytes("hello again"), "\\Report", "second"));
            }
        }

        [Fact]
        public void ScannedPagesOfOneGroupAreImportedAsOneDocument()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                // A scanner's bitmap, kept as PNG.
                byte[] bmp = Convert.FromBase64String("Qk06AAAAAAAAADYAAAAoAAAAAQAAAAEAAAABABgAAAAAAAQAAAAAAAAAAAAAAAAAAAAAAAAAAAD/AA==");
                Assert.Equal("COMPLETE 100 \\Scans: 3 pages, edoc  / upload gone", site.Site.ImportScannedPages(bmp, 3, "Scans"));
            }
        }

        [Fact]
        public void AnImportThatFailsReportsWhyAndLeavesNoDocumentBehind()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                // A file named .pdf that holds no PDF.
                string result = site.Site.Import("broken.pdf", System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 not a pdf"), "Broken");
                Assert.StartsWith("FAILED 0 ", result);
                Assert.EndsWith("no document / upload kept", result);
            }
        }

        [Fact]
        public void AnUploadedBriefcaseIsImportedIntoAFolderOnceItsPasswordIsGiven()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                site.Site.Import("report.docx", System.Text.Encoding.UTF8.GetBytes("hello"), "Report");
                Assert.Equal("COMPLETE 100 \\Inbox\\Report: 0 pages, edoc docx 5", site.Site.ImportBriefcase("\\Report", null, null));
                // A briefcase with a password waits for it; the password the user gives resumes it.
                Assert.Equal("FAILED needs password, then COMPLETE 100 \\Inbox\\Report (2): 0 pages, edoc docx 5", site.Site.ImportBriefcase("\\Report", "pw1", "pw1"));
            }
        }

        [Fact]
        public void AScanUploadedInPartsByTheScanningDeviceIsImportedIntoItsFolderOnceComplete()
        {
            using (var site = new WebAccessSite<ImportJobDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportJobDomain>.Repository, "admin", WebAccessSite<ImportJobDomain>.Password);
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
                Assert.Equal("after the first part: none / \\Page 1: 1 pages", site.Site.Scan("Page 1.png", png));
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
            return Import(fileName, content, name, 0, null);
        }

        /// <summary>Keeps the image as that many scanned pages of one group, as the upload service does, and imports the group by its last page's upload.</summary>
        public string ImportScannedPages(byte[] image, int pages, string name)
        {
            string group = Guid.NewGuid().ToString("N");
            Token last = null;
            for (int rank = 1; rank <= pages; rank++)
            {
                last = UploadManager.Put(image, "page" + rank + ".png", Session.SessionID, "image/png", group, rank, "png");
            }
            return Import(last, name, 0, null);
        }

        /// <summary>
        /// Exports the entry to a briefcase (with the password, if any), uploads it, imports it into
        /// the folder \\Inbox as the import service starts it, follows it to its end (60 s at most)
        /// and, when it waits for a password, gives the password as the service does and follows it
        /// again; returns "state [needs password, then state] percent path: pages, edoc extension size".
        /// </summary>
        public string ImportBriefcase(string entryPath, string password, string givenPassword)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            WebAccessSession session = WebAccessSession.GetSessionObject(Session);
            if (Entry.TryGetEntryInfo("\\Inbox", repo.Session) == null)
            {
                new FolderInfo(repo.Session).Create(Folder.GetFolderInfo("\\", repo.Session), "Inbox", EntryNameOption.None);
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lfb");
            using (BriefcaseExporter exporter = new BriefcaseExporter(repo.Session) { BriefcaseName = "box" })
            {
                if (password != null)
                {
                    exporter.AddPassword(password);
                }
                exporter.AddEntry(Entry.GetEntryInfo(entryPath, repo.Session));
                exporter.EndExport(exporter.BeginExport(path, null, null));
            }
            Token upload = UploadManager.Put(path, "box.lfb", Session.SessionID, false, "", DateTime.MinValue);
            Token job = ImportServiceManager.StartImportBriefcase(session, repo.Name, upload, "\\Inbox", 0, true, FolderConflictStrategy.StopImport);
            ImportProgress progress = WaitFor(job, repo);
            string result = progress.importState.ToString();
            if (progress.needPassword)
            {
                session.CachePassword(repo, givenPassword);
                ImportServiceManager.ResumeBriefcaseImportWithPassword(repo, job, session.GetCachedPasswords(repo));
                progress = WaitFor(job, repo, true);
                result += " needs password, then " + progress.importState;
            }
            result += " " + progress.PercentComplete + (progress.errMessage != null && !progress.needPassword && progress.importState != Import_State.COMPLETE ? " " + progress.errMessage : "");
            if (progress.importState == Import_State.COMPLETE)
            {
                DocumentInfo doc = Document.GetDocumentInfo(progress.importedEntryId, repo.Session);
                result += " " + doc.Path + ": " + doc.PageCount + " pages, edoc " + (doc.IsElectronicDocument ? doc.Extension + " " + doc.ElecDocumentSize : "");
            }
            return result;
        }

        /// <summary>The job's progress once it has ended (or still waits for a password, unless resumed) or 60 s have passed.</summary>
        private static ImportProgress WaitFor(Token job, WARepository repo, bool resumed = false)
        {
            ImportProgress progress = ImportServiceManager.GetCompletionStatus(job, repo);
            Stopwatch watch = Stopwatch.StartNew();
            while ((progress.importState == Import_State.UNKNOWN || progress.importState == Import_State.IN_PROGRESS || (resumed && progress.needPassword)) && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(50);
                progress = ImportServiceManager.GetCompletionStatus(job, repo);
            }
            return progress;
        }

        /// <summary>
        /// Imports the file as Import does with the metadata the import page sends (the template
        /// Invoice, made here, and its field Customer); returns Import's text and "template name:
        /// Customer's values".
        /// </summary>
        public string ImportWithMetadata(string fileName, byte[] content, string name, string customer)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            FieldInfo field = Field.Create(new FieldInfo { Name = "Customer", FieldType = FieldType.String, Length = 40 }, false, repo.Session);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(field);
            Template.Create(invoice, false, repo.Session);
            m_metadata = new MetadataChanges
            {
                newTemplateId = Template.GetInfo("Invoice", repo.Session).Id,
                fieldChanges = new[] { new FieldChangeInfo { fieldId = field.Id, value = customer, fieldIndex = 0 } },
                tagChanges = new TagChangeInfo[0],
                linkChanges = new LinkChangeInfo[0],
            };
            try
            {
                string result = Import(fileName, content, name);
                EntryInfo doc = Entry.TryGetEntryInfo("\\" + name, repo.Session);
                return doc == null ? result : result + " / " + doc.TemplateName + ": " + string.Join(",", doc.GetFieldValues()["Customer"]);
            }
            finally
            {
                m_metadata = null;
            }
        }

        private MetadataChanges m_metadata;

        /// <summary>Imports the file as a new version (with the comment) of the document at the path, as Import does.</summary>
        public string ImportNewVersion(string fileName, byte[] content, string path, string comment)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            return Import(fileName, content, null, Entry.GetEntryInfo(path, repo.Session).Id, comment);
        }

        private string Import(string fileName, byte[] content, string name, int newVersionOf, string comment)
        {
            return Import(UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, ""), name, newVersionOf, comment);
        }

        private string Import(Token upload, string name, int newVersionOf, string comment)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            WebAccessSession session = WebAccessSession.GetSessionObject(Session);
            ImportParameters parameters = new ImportParameters { RepositoryName = repo.Name, Handle = upload.ToString(), DestName = name, DestFolder = "\\", ClassificationLevel = -1, NewVersionEntryId = newVersionOf, VersionComment = comment, Metadata = m_metadata };
            Token job;
            BeginRequest();
            try
            {
                job = new ImportTask(repo, parameters).Start(session);
            }
            finally
            {
                HttpContext.Current = null;
            }
            ImportProgress progress = WaitFor(job, repo);
            string result = progress.importState + " " + progress.PercentComplete + (progress.errMessage != null ? " " + progress.errMessage : "");
            if (progress.importState == Import_State.COMPLETE)
            {
                DocumentInfo doc = Document.GetDocumentInfo(progress.importedEntryId, repo.Session);
                result += " " + doc.Path + ": " + doc.PageCount + " pages, edoc " + (doc.IsElectronicDocument ? doc.Extension + " " + doc.ElecDocumentSize : "");
                if (newVersionOf > 0)
                {
                    result += " versions " + string.Join(",", doc.GetVersionHistory().Select(v => v.Version + ":" + v.Comment));
                }
            }
            else
            {
                // The job removes the document it made after it reports the failure.
                Stopwatch removed = Stopwatch.StartNew();
                while (Entry.TryGetEntryInfo("\\" + name, repo.Session) != null && removed.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Thread.Sleep(50);
                }
                result += Entry.TryGetEntryInfo("\\" + name, repo.Session) == null ? " no document" : " document left";
            }
            return result + " / upload " + (UploadManager.GetReadOnlyFilePath(upload) != "" ? "kept" : "gone");
        }

        /// <summary>
        /// Starts the import of an upload as the import page does (POST
        /// /svc/ImportService.ashx/StartImport with the import's parameters, the session's XSRF
        /// token), then polls CheckCompletionStatus (60 s at most) until the job ends; returns
        /// "state path: pages: first page's text (lines joined by |)" or "state error".
        /// </summary>
        public string ImportThroughService(string fileName, byte[] content, string name)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            Token upload = UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "");
            string started = PostJson("ImportService", "StartImport", "{\"parameters\":{\"RepositoryName\":\"" + repo.Name + "\",\"Handle\":\"" + upload
                + "\",\"DestName\":\"" + name + "\",\"DestFolder\":\"\\\\\",\"ClassificationLevel\":-1}}");
            string job = System.Text.RegularExpressions.Regex.Match(started, "[0-9a-f]{32}").Value;
            if (job.Length == 0)
            {
                return started;
            }
            string status = "";
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                status = PostJson("ImportService", "CheckCompletionStatus", "{\"repoName\":\"" + repo.Name + "\",\"importToken\":\"" + job + "\"}");
                if (!status.Contains("\"importState\":" + (int)Import_State.IN_PROGRESS) && !status.Contains("\"importState\":" + (int)Import_State.UNKNOWN))
                {
                    break;
                }
                Thread.Sleep(50);
            }
            var state = System.Text.RegularExpressions.Regex.Match(status, "\"importState\":(\\d+)");
            var entry = System.Text.RegularExpressions.Regex.Match(status, "\"importedEntryId\":(\\d+)");
            if (!state.Success || (Import_State)int.Parse(state.Groups[1].Value) != Import_State.COMPLETE)
            {
                return status;
            }
            DocumentInfo doc = Document.GetDocumentInfo(int.Parse(entry.Groups[1].Value), repo.Session);
            return "COMPLETE " + doc.Path + ": " + doc.PageCount + " pages" + (doc.PageCount > 0 ? ": " + doc.GetPageInfo(1).ReadTextData().Replace("\r\n", "|") : "");
        }

        /// <summary>A request of the import page to the import service: "status body".</summary>
        public string CallImportService(string method, string json)
        {
            return PostJson("ImportService", method, json);
        }

        /// <summary>Uploads the mail and asks the import service for its preview (GetEmailPreview): "status body".</summary>
        public string PreviewMail(string fileName, byte[] content, int maxLength)
        {
            Token upload = UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "");
            return PostJson("ImportService", "GetEmailPreview", "{\"repoName\":\"" + WebAccessSite<ImportJobDomain>.Repository + "\",\"fileToken\":\"" + upload + "\",\"maxLength\":" + maxLength + "}");
        }

        /// <summary>
        /// Sets the user's mail import settings (the template Invoice, made here, whose field Topic
        /// of 9 characters gets the subject), uploads the mail and asks the import service for the
        /// metadata it would give it (GetEmailMetadataChanges): "status body".
        /// </summary>
        public string MailMetadata(string fileName, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            FieldInfo topic = Field.Create(new FieldInfo { Name = "Topic", FieldType = FieldType.String, Length = 9 }, false, repo.Session);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(topic);
            Template.Create(invoice, false, repo.Session);
            var settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings["[SETTINGS]MsgImp_Template"] = "Invoice";
            settings["[SETTINGS]MsgImp_Field_Topic"] = "7";
            Token upload = UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "");
            return PostJson("ImportService", "GetEmailMetadataChanges", "{\"repoName\":\"" + repo.Name + "\",\"fileToken\":\"" + upload + "\",\"parentFolderId\":1}");
        }

        /// <summary>
        /// Sends the file in two parts to the scanning device's service as the device does (POST
        /// /svc/MFUWebService.ashx/Upload, JSON, the session's XSRF token; the second part names the
        /// token the first answered with) into the root folder, then waits (60 s at most) for the
        /// document of its name; returns "after the first part: path-or-none / path: pages".
        /// </summary>
        public string Scan(string fileName, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ImportJobDomain>.Repository);
            string path = "\\" + Path.GetFileNameWithoutExtension(fileName);
            int half = content.Length / 2;
            string first = Upload("", content.Take(half), true, fileName);
            string token = System.Text.RegularExpressions.Regex.Match(first, "\"ImageToken\":\"([0-9a-f]+)\"").Groups[1].Value;
            Thread.Sleep(200);
            string afterFirst = Entry.TryGetEntryInfo(path, repo.Session) == null ? "none" : path;
            string second = Upload(token, content.Skip(half), false, fileName);
            if (!second.StartsWith("200 "))
            {
                return second;
            }
            Stopwatch watch = Stopwatch.StartNew();
            EntryInfo entry = null;
            // The document is made first, then its pages are imported.
            while (((entry = Entry.TryGetEntryInfo(path, repo.Session)) == null || Document.GetDocumentInfo(entry.Id, repo.Session).PageCount == 0) && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Thread.Sleep(50);
            }
            return "after the first part: " + afterFirst + " / " + (entry == null ? "none" : entry.Path + ": " + Document.GetDocumentInfo(entry.Id, repo.Session).PageCount + " pages");
        }

        private string Upload(string token, System.Collections.Generic.IEnumerable<byte> data, bool moreData, string fileName)
        {
            string json = "{\"file\":{\"Token\":\"" + token + "\",\"Data\":[" + string.Join(",", data) + "],\"MoreData\":" + (moreData ? "true" : "false")
                + "},\"repoName\":\"" + WebAccessSite<ImportJobDomain>.Repository + "\",\"fileName\":\"" + fileName + "\",\"folderID\":\"1\"}";
            byte[] body = System.Text.Encoding.UTF8.GetBytes(json);
            var headers = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Content-Type", "application/json; charset=utf-8" },
                { "Content-Length", body.Length.ToString() },
                { "X-XSRF-TOKEN", WebAccessSession.GetSessionObject(Session).RequestVerificationToken },
            };
            var request = Imaging.HandlerRequest.Run(new WebAccessServices.HttpHandlers.MFUWebService(), Session, "POST", "http://localhost/svc/MFUWebService.ashx/Upload", headers, body);
            return request.Status + " " + System.Text.Encoding.UTF8.GetString(request.Body);
        }
    }
}
