using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.App_Services;
using Obnevio.WebAccess.Common;
using Svc = Obnevio.WebAccess.App_Services.OfficeIntegrationService;

namespace Obnevio.Tests.Office
{
    /// <summary>
    /// The web app's session for the Office add-in service: its web methods are called on the
    /// service object as ASP.NET calls them for a request of this session, with the add-in's
    /// arguments. Results come back as text.
    /// </summary>
    public sealed class OfficeDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<OfficeDomain>.Repository;
        private int m_officeId;

        /// <summary>
        /// A web service object reads System.Web's configuration: the domain becomes an
        /// application whose folder is the site's, as the web server sets it up.
        /// </summary>
        public void UseSite(string installPath)
        {
            AppDomain.CurrentDomain.SetData(".appPath", installPath);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            // The metadata kept while a document is checked out goes beside the site, where the
            // served site's cache directory would be.
            MetadataSerializer.MetadataCacheDir = Path.Combine(installPath, "cacheDirectory");
        }

        private Session RepoSession
        {
            get { return (Session)Repository(Repo).Session; }
        }

        /// <summary>\Office with the document "Plan" (electronic file "plan v1", text).</summary>
        public void Seed()
        {
            FolderInfo office = new FolderInfo(RepoSession);
            office.Create(Folder.GetFolderInfo(1, RepoSession), "Office", EntryNameOption.None);
            m_officeId = office.Id;
            DocumentInfo plan = new DocumentInfo(RepoSession);
            plan.Create(office, "Plan", "", EntryNameOption.None);
            using (Stream edoc = plan.WriteEdoc("text/plain", 7))
            {
                edoc.Write(Encoding.ASCII.GetBytes("plan v1"), 0, 7);
            }
        }

        private T Call<T>(Func<Svc, T> method) where T : Svc.OPResult
        {
            HttpContext.Current = Context;
            try
            {
                return method(new Svc());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private static string Failure(Svc.OPResult result)
        {
            return result.Success ? null : "failed: " + result.Error.Message;
        }

        /// <summary>The entries of \Office as GetEntryListing lists them: "path (document or folder)".</summary>
        public string ListOffice()
        {
            Svc.OPListingResult result = Call(s => s.GetEntryListing(Repo, m_officeId, new string[0]));
            return Failure(result) ?? string.Join(", ", result.Results.Select(r => r.Path + ((r.Flags & Svc.OPEntryFlags.IsDocument) != 0 ? " (document)" : " (folder)")));
        }

        /// <summary>The add-in's "Save as New Document": CreateEntry in \Office, then the file in one range (ImportElectDocument).</summary>
        public string SaveAsNewDocument(string name, string extension, string content)
        {
            WARepository repo = Repository(Repo);
            Svc.OPEntry entry = new Svc.OPEntry
            {
                Name = name,
                EntryType = Svc.OPEntryType.Document,
                ClassificationLevel = -1,
                Extension = extension,
                LinkGroupId = -1,
                MimeType = "application/octet-stream",
                Volume = Svc.OPVolume.CreateVolume("", repo),
                Parent = new Svc.OPEntry { Path = "\\Office", EntryType = Svc.OPEntryType.Folder },
            };
            Svc.OPEntryResult created = Call(s => s.CreateEntry(Repo, entry, Svc.OPCreateEntryOptions.AutoRename));
            if (!created.Success)
                return Failure(created);
            string failure = Import(created.ResultEntry.Id, content);
            if (failure != null)
                return failure;
            DocumentInfo document = Document.GetDocumentInfo(created.ResultEntry.Id, RepoSession);
            return created.ResultEntry.Path + " ." + document.Extension + " " + Edoc(document);
        }

        private string Import(int id, string content)
        {
            byte[] data = Encoding.ASCII.GetBytes(content);
            Svc.OPElectImportResult imported = Call(s => s.ImportElectDocument(Repo, id, new Svc.OPElectDocImportData
            {
                Extension = "xlsx",
                ElectFileToken = "",
                TextToken = "",
                TextData = new byte[0],
                Data = data,
                ElectDadaLength = data.Length,
                HasMoreElect = false,
            }));
            return Failure(imported);
        }

        private static string Edoc(DocumentInfo document)
        {
            string mimeType;
            using (var reader = new StreamReader(document.ReadEdoc(out mimeType)))
                return "\"" + reader.ReadToEnd() + "\"";
        }

        private int Plan
        {
            get { return Entry.GetEntryInfo("\\Office\\Plan", RepoSession).Id; }
        }

        /// <summary>Check Out, then Check In with a comment: whether the document is checked out after each.</summary>
        public string CheckOutAndIn()
        {
            int id = Plan;
            string failure = Failure(Call(s => s.CheckOut(Repo, id)));
            if (failure != null)
                return failure;
            bool outAfterCheckOut = Document.GetDocumentInfo(id, RepoSession).IsCheckedOut;
            failure = Failure(Call(s => s.CheckIn(Repo, id, new Svc.OPNewVersionOptions { Comment = "checked" })));
            if (failure != null)
                return failure;
            DocumentInfo plan = Document.GetDocumentInfo(id, RepoSession);
            return "out: " + outAfterCheckOut + ", after check-in: " + plan.IsCheckedOut + ", comment: " + plan.Comment;
        }

        /// <summary>
        /// "Save as New Version": the document goes under version control, is checked out, gets
        /// new contents and is checked in with a comment; the kept versions with their comments.
        /// </summary>
        public string SaveAsNewVersion()
        {
            int id = Plan;
            string failure = Failure(Call(s => s.PutUnderVersionControl(Repo, id, new Svc.OPNewVersionOptions { Comment = "first" })))
                ?? Failure(Call(s => s.CheckOut(Repo, id)))
                ?? Import(id, "plan v2")
                ?? Failure(Call(s => s.CheckIn(Repo, id, new Svc.OPNewVersionOptions { Comment = "second" })));
            if (failure != null)
                return failure;
            DocumentInfo plan = Document.GetDocumentInfo(id, RepoSession);
            return string.Join(", ", plan.GetVersionHistory().Select(v => v.Version + ":" + v.Comment)) + " " + Edoc(plan);
        }

        /// <summary>
        /// The add-in's metadata pane saves \Office\Plan's field Customer (SetEntryMetadata), as it
        /// sends it without FieldCanBeAssigned: with the template Invoice and "Acme", then empty;
        /// "template Customer=value" after each.
        /// </summary>
        public string SetAndClearFieldValue()
        {
            FieldInfo customer = Field.Create(new FieldInfo { Name = "Customer", FieldType = FieldType.String, Length = 40 }, false, RepoSession);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(customer);
            Template.Create(invoice, false, RepoSession);
            int id = Plan;
            return string.Join(", ", new[] { "Acme", "" }.Select(value =>
            {
                string failure = Failure(Call(s => s.SetEntryMetadata(Repo, id, new Svc.OPMetadataValue
                {
                    Options = Svc.OPMetadataOptions.Template | Svc.OPMetadataOptions.Fields,
                    TemplateName = "Invoice",
                    FromExistEntry = true,
                    FieldValues = new[] { new Svc.OPFieldValue { FieldName = "Customer", FieldType = Svc.OPFieldType.String, FieldValue = new object[] { value } } },
                })));
                DocumentInfo plan = Document.GetDocumentInfo(id, RepoSession);
                return failure ?? plan.TemplateName + " Customer=" + plan.GetFieldValues()["Customer"];
            }));
        }

        /// <summary>"Attach a repository document": the entry by path (GetEntryByPath), then its file by ranges (ExportDocument).</summary>
        public string ExportByPath(string path)
        {
            Svc.OPEntryResult entry = Call(s => s.GetEntryByPath(Repo, path));
            if (!entry.Success)
                return Failure(entry);
            Svc.OPExportResult export = Call(s => s.ExportDocument(Repo, entry.ResultEntry.Id, new Svc.OPElectDocExportRange { Token = "", Start = 0, End = 1024 * 1024 }, null));
            return Failure(export) ?? entry.ResultEntry.Name + " ." + export.Extension + " " + export.Size + " \"" + Encoding.ASCII.GetString(export.RangeData) + "\"";
        }

        /// <summary>
        /// The add-in signs in on the web session's sharing key (Authenticate) from another
        /// session of the service: the result's message.
        /// </summary>
        public string AuthenticateOnSharedSession()
        {
            string key = ConnectionManager.GetConnectionManager(Session).MakeAvailableForSharing(Repository(Repo));
            HttpContext other = new HttpContext(new HttpRequest("", "http://localhost/App_Services/OfficeIntegrationService.asmx", ""), new HttpResponse(TextWriter.Null));
            SessionStateUtility.AddHttpSessionStateToContext(other, new HttpSessionStateContainer("office-add-in", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            HttpContext.Current = other;
            try
            {
                Svc.AuthenticationResult result = new Svc().Authenticate(Repo, new Svc.AuthenticationOptions { SharingKey = key });
                return result.Success ? "signed in as " + result.UserName : "failed: " + result.Error.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
