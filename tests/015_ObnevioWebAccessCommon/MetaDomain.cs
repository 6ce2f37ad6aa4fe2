using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.Util;
using Contracts.WebAccess;

namespace Obnevio.Tests.Meta
{
    /// <summary>
    /// The web app's session for the metadata, search, versioning and recycle bin jobs: a small
    /// repository is made through the repository's own API, then each job runs through the web
    /// app's library as its pages and services call it. Results come back as text.
    /// </summary>
    public sealed class MetaDomain : WebAccessDomain
    {
        private readonly Dictionary<string, int> m_ids = new Dictionary<string, int>();

        private WARepository Repo
        {
            get { return Repository(WebAccessSite<MetaDomain>.Repository); }
        }

        private string m_install;
        private HttpContext m_context;

        /// <summary>The site's folder; its cache directory keeps the metadata of checked-out documents.</summary>
        public void UseSite(string installPath)
        {
            m_install = installPath;
            MetadataSerializer.MetadataCacheDir = System.IO.Path.Combine(installPath, "cache");
        }

        /// <summary>
        /// For the older code that finds its session through the current request
        /// (WebAccessSession.GetSessionObject()): a request of this browser session, in an
        /// application whose folder is the site's, as the web server would set it up.
        /// </summary>
        private void InRequest()
        {
            AppDomain.CurrentDomain.SetData(".appPath", m_install);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            if (m_context == null)
            {
                // The web app finds its session data by the session id.
                m_context = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
                System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(m_context, new System.Web.SessionState.HttpSessionStateContainer(Session.SessionID,
                    new System.Web.SessionState.SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, false, HttpCookieMode.UseCookies,
                    System.Web.SessionState.SessionStateMode.InProc, false));
            }
            HttpContext.Current = m_context;
        }

        /// <summary>
        /// \Projects with the documents "b report" (page text "quarterly figures for the board")
        /// and "a memo", the template Invoice (fields Amount, Customer) and \Projects\Invoice 7
        /// using it; \Projects\Old as an empty folder.
        /// </summary>
        public void Seed()
        {
            Session session = (Session)Repo.Session;
            FolderInfo root = Folder.GetFolderInfo(1, session);
            FolderInfo projects = new FolderInfo(session);
            projects.Create(root, "Projects", EntryNameOption.None);
            m_ids["Projects"] = projects.Id;
            FolderInfo old = new FolderInfo(session);
            old.Create(projects, "Old", EntryNameOption.None);
            m_ids["Old"] = old.Id;

            DocumentInfo report = new DocumentInfo(session);
            report.Create(projects, "b report", "", EntryNameOption.None);
            report.AppendPage().WriteTextData("Quarterly figures for the board\nnothing else");
            m_ids["b report"] = report.Id;
            DocumentInfo memo = new DocumentInfo(session);
            memo.Create(projects, "a memo", "", EntryNameOption.None);
            m_ids["a memo"] = memo.Id;

            FieldInfo amount = Field.Create(new FieldInfo { Name = "Amount", FieldType = FieldType.Number }, false, session);
            FieldInfo customer = Field.Create(new FieldInfo { Name = "Customer", FieldType = FieldType.String, Length = 40 }, false, session);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(amount);
            invoice.AddField(customer);
            Template.Create(invoice, false, session);
            DocumentInfo invoice7 = new DocumentInfo(session);
            invoice7.Create(projects, "Invoice 7", "", EntryNameOption.None);
            invoice7.SetTemplate("Invoice");
            FieldValueCollection values = new FieldValueCollection();
            values.Add("Customer", "Acme");
            values.Add("Amount", 125.5m);
            invoice7.SetFieldValues(values);
            invoice7.Save();
            m_ids["Invoice 7"] = invoice7.Id;
        }

        public int Id(string name)
        {
            return m_ids[name];
        }

        /// <summary>Runs a search as ListingsService.RunSearch does and lists its results (names, by name) and the context hits of the first, from the hit given.</summary>
        public string Search(string syntax, int hitStart = 1)
        {
            return Try(() =>
            {
                string handle = SearchListings.RunSearch(Session, WebAccessSite<MetaDomain>.Repository, syntax, null, false, null, null);
                WARepository repo = Repo;
                SearchListingDatum page = Listings.GetSearchListing(repo, handle, 20, 1, 1, "Name", true, null, false, null);
                string[] names = page.result.Select(row => row[page.requiredColumnIndices.nameIndex]).ToArray();
                string hits = "";
                if (page.result.Length > 0)
                {
                    int first = int.Parse(page.result[0][page.requiredColumnIndices.idIndex]);
                    ContextHitListingDatum context = SearchListings.GetContextHitListing(repo, first, syntax, 10, hitStart, handle);
                    hits = string.Join(" | ", context.result.Select(h => h.pagenum + ":" + h.context));
                }
                return page.total + " [" + string.Join(", ", names) + "] " + hits;
            });
        }

        /// <summary>Checks the document out as the check-out dialog does (CICOService), with a comment.</summary>
        public string CheckOut(string name, string comment)
        {
            return Try(() => { InRequest(); return new WebAccessServices.HttpHandlers.CICOService().CheckoutDocument(WebAccessSite<MetaDomain>.Repository, m_ids[name], comment) + " " + LockState(name); });
        }

        public string CheckIn(string name)
        {
            return Try(() => { InRequest(); return new WebAccessServices.HttpHandlers.CICOService().CheckinDocument(WebAccessSite<MetaDomain>.Repository, m_ids[name], 0) + " " + LockState(name); });
        }

        public string UndoCheckOut(string name)
        {
            return Try(() => { InRequest(); return new WebAccessServices.HttpHandlers.CICOService().UndoCheckoutDocument(WebAccessSite<MetaDomain>.Repository, new[] { m_ids[name] }) + " " + LockState(name); });
        }

        /// <summary>
        /// Checks the document out, then in with a comment, through VersioningService (the
        /// versioning menu's check out and check in): the ids each answers, then whether the
        /// document is still checked out.
        /// </summary>
        public string VersioningCheckOutAndIn(string name, string comment)
        {
            return Try(() =>
            {
                InRequest();
                var service = new WebAccessServices.HttpHandlers.VersioningService();
                var args = new VersioningCheckInOutParameters { Repository = WebAccessSite<MetaDomain>.Repository, EntryIds = new[] { m_ids[name] } };
                string checkedOut = string.Join(",", service.VersioningCheckOut(args));
                args.Comment = comment;
                return "[" + checkedOut + "] [" + string.Join(",", service.VersioningCheckIn(args)) + "] out " + Document.GetDocumentInfo(m_ids[name], Repo.Session).IsCheckedOut;
            });
        }

        private string LockState(string name)
        {
            string comment;
            bool locked = CICO.GetCheckoutComment(Repo, m_ids[name], out comment);
            return (locked ? "locked(" + comment + ")" : "unlocked") + (CICO.IsPersistentlyLockedByMe(Repo, m_ids[name]) ? " by me" : "");
        }

        /// <summary>Puts the document under version control (as the versioning service does before checking it out).</summary>
        public void PutUnderVersionControl(string name)
        {
            ((DocumentInfo)Repo.OpenEntries.OpenEntry(m_ids[name])).PutUnderVersionControl();
        }

        /// <summary>The version history as the version cache gives it to the versioning pages: "number:comment" each.</summary>
        public string VersionHistory(string name)
        {
            return Try(() =>
            {
                WARepository repo = Repo;
                repo.VersionHistoryCache.ClearDocumentCache(m_ids[name]);
                DocumentInfo doc = (DocumentInfo)repo.OpenEntries.OpenEntry(m_ids[name]);
                return string.Join(", ", doc.GetVersionHistory().Select(v => v.Version + ":" + repo.VersionHistoryCache.GetVersion(doc, v.Version).Comment));
            });
        }

        /// <summary>Another user of the repository checks the document out (for the refusal of a second check-out).</summary>
        public string CheckOutAs(string user, string password, string name)
        {
            return Try(() =>
            {
                Session other = new Session();
                other.LogIn(user, password, Repo.RepoReg);
                DocumentInfo doc = Document.GetDocumentInfo(m_ids[name], other);
                doc.CheckOut();
                return "checked out by " + user;
            });
        }

        /// <summary>Moves the entry to the recycle bin through the repository (as a delete job does).</summary>
        public void Recycle(string name)
        {
            Entry.Delete(m_ids[name], Repo.Session);
        }

        /// <summary>Restores recycle bin rows as RecycleBinService.RestoreEntriesByFullPath does and waits for the job.</summary>
        public string Restore(string name, string targetPath)
        {
            return Try(() =>
            {
                RecycleBinRow row = new RecycleBinRow { Id = m_ids[name], ObjectType = "Entry", Name = name };
                Token token = RecycleBinServiceManager.Instance.StartRestoreEntriesByFullPath(Repo, new[] { row }, targetPath);
                return Progress(token) + " at " + Path(name);
            });
        }

        /// <summary>Purges recycle bin rows as RecycleBinService.PurgeEntries does and waits for the job.</summary>
        public string Purge(string name)
        {
            return Try(() =>
            {
                RecycleBinRow row = new RecycleBinRow { Id = m_ids[name], ObjectType = "Entry", Name = name };
                return Progress(RecycleBinServiceManager.Instance.StartPurgeEntries(Repo, new[] { row }, false));
            });
        }

        /// <summary>Polls a background job until it is done; the job waits its turn on the thread pool, which tests running beside it may keep busy.</summary>
        private static void WaitUntil(Func<bool> done)
        {
            for (DateTime until = DateTime.Now.AddSeconds(60); !done() && DateTime.Now < until; )
            {
                Thread.Sleep(50);
            }
        }

        private string Progress(Token token)
        {
            RecycleBinProgress progress = null;
            WaitUntil(() => (progress = RecycleBinServiceManager.Instance.GetProgress(token, Repo)).state != RecycleState.IN_PROGRESS && progress.state != RecycleState.NOT_STARTED);
            return progress.state + " " + progress.percent + "%" + (string.IsNullOrEmpty(progress.errorMessage) ? "" : " " + progress.errorMessage);
        }

        public string RecentRestores()
        {
            return string.Join(", ", RecentRestoreHelper.GetRecentRestores(Repo).Select(r => r.FullPath));
        }

        public string RecycleBinNames()
        {
            using (RecycleBinListing listing = RecycleBin.GetListing(RecycleBinColumn.NAME, SortDirection.Ascending, Repo.Session))
            {
                return string.Join(", ", listing.Select(r => r.Name));
            }
        }

        /// <summary>The folder's listing as the printable listing page asks for it: the user's columns, sorted by a column (by its title) either way.</summary>
        public string FolderListing(string name, string sortColumn, bool ascending)
        {
            return Try(() =>
            {
                InRequest();
                EntryListingDatum listing = Listings.GetEntryListingToPrint(Session, WebAccessSite<MetaDomain>.Repository, m_ids[name], sortColumn, ascending,
                    new Obnevio.WebAccess.Common.UserSettings.DisplayColumnListing());
                // The name column is the one holding the entry names (its title is a resource text).
                int nameColumn = Enumerable.Range(0, listing.columnNames.Length).First(c => listing.result.Any(row => row[c] == "a memo"));
                return listing.columnNames.Length + " columns: " + string.Join(", ", listing.result.Select(row => row[nameColumn]));
            });
        }

        /// <summary>
        /// The template fields as the metadata summary reads them for one entry (the fields
        /// section of MetadataWrapper.SummarizeMetadata): "template: field=value; ...".
        /// </summary>
        public string TemplateFields(string name)
        {
            return Try(() =>
            {
                InRequest();
                WARepository repo = Repo;
                PartialMetadataInfo info = new MetadataWrapper(new[] { (LFSO91Lib.ILFHasTemplate)repo.Database.GetEntryByID(m_ids[name]) })
                    .SummarizeMetadata(true, false, false, false, false, false, false, null, Session);
                var fields = (Dictionary<string, object>)info["Fields"];
                return fields["templateName"] + ": " + string.Join("; ", ((EntryFieldValue[])fields["templateFields"]).Select(f => f.name + "=" + f.strValue));
            });
        }

        /// <summary>Sets a template field and applies a new tag as the metadata update does (MetadataWrapper.UpdateMetadata on the entry).</summary>
        public string SetField(string name, string field, string value, string tag)
        {
            return Try(() =>
            {
                InRequest();
                WARepository repo = Repo;
                LFSO91Lib.ILFHasTemplate entry = (LFSO91Lib.ILFHasTemplate)repo.Database.GetEntryByID(m_ids[name]);
                int fieldId = Field.GetInfo(field, repo.Session).Id;
                int tagId = Tag.Create(new Obnevio.RepositoryAccess.TagInfo { Name = tag }, false, repo.Session).Id;
                new MetadataWrapper(new[] { entry }).UpdateMetadata(new MetadataChanges
                {
                    fieldChanges = new[] { new FieldChangeInfo { fieldId = fieldId, value = value, fieldIndex = 1 } },
                    tagChanges = new[] { new TagChangeInfo { tagId = tagId, appliedToAll = true, notes = "" } },
                    linkChanges = new LinkChangeInfo[0]
                }, new SessionCountObj(Session));
                EntryInfo info = Entry.GetEntryInfo(m_ids[name], repo.Session);
                return string.Join(", ", info.GetFieldValues().Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture)))
                    + " tags: " + string.Join(", ", info.GetAssignedTags().Select(t => t.TagName));
            });
        }

        /// <summary>Moves an entry into a folder with the clipboard service, as the clipboard dialogs do (cut, then paste onto the folder), and waits for it.</summary>
        public string Move(string name, string folder)
        {
            return Try(() =>
            {
                InRequest();
                return MoveWithClipboard(WebAccessSite<MetaDomain>.Repository, m_ids[name], m_ids[folder]) + " at " + Path(name);
            });
        }

        /// <summary>Renames an entry as the rename dialog does (DocumentService.RenameEntry).</summary>
        public string Rename(string name, string newName)
        {
            return Try(() => { InRequest(); return new WebAccessServices.HttpHandlers.DocumentService().RenameEntry(WebAccessSite<MetaDomain>.Repository, m_ids[name], newName)["name"] + " at " + Path(name); });
        }

        /// <summary>Changes user settings through UserSettingsService.SaveUserSettings, the values as the browser's JSON gives them.</summary>
        public string SaveUserSetting(string property, object value)
        {
            return Try(() =>
            {
                InRequest();
                return new WebAccessServices.HttpHandlers.UserSettingsService().SaveUserSettings(WebAccessSite<MetaDomain>.Repository,
                    new Dictionary<string, object> { { property, value } }) ? "saved" : "not saved";
            });
        }

        /// <summary>Switches the folder list's view as its toolbar does (UserSettingsService.SetFolderListStyle).</summary>
        public string SetFolderListStyle(string style)
        {
            return Try(() =>
            {
                InRequest();
                return new WebAccessServices.HttpHandlers.UserSettingsService().SetFolderListStyle(WebAccessSite<MetaDomain>.Repository, style).ToString();
            });
        }

        /// <summary>A user setting as the older pages read it (the older API's settings of the signed-in user).</summary>
        public string OldApiSetting(string attribute)
        {
            return Try(() =>
            {
                InRequest();
                return ConnectionManager.GetConnectionManager(Session).GetUserSettings(Repo.Database)[attribute];
            });
        }

        /// <summary>Undoes the session's last action as the undo button does (UndoService.ExecuteUndoCommand): "success message folders-to-refresh".</summary>
        public string Undo()
        {
            return Try(() =>
            {
                InRequest();
                UndoResult result = new WebAccessServices.HttpHandlers.UndoService().ExecuteUndoCommand(WebAccessSite<MetaDomain>.Repository);
                return result.success + " [" + result.message + "] " + string.Join(",", result.folders.Select(f => f == m_ids["Projects"] ? "Projects" : f == m_ids["Old"] ? "Old" : f.ToString()))
                    + (result.isClipboardEmpty ? " nothing left" : "");
            });
        }

        /// <summary>Saves a search of the user as the save search dialog does (SearchService.SaveSearchXML).</summary>
        public string SaveSearch(string name, string syntax, bool overwrite)
        {
            return Try(() =>
            {
                InRequest();
                return new WebAccessServices.HttpHandlers.SearchService().SaveSearchXML(WebAccessSite<MetaDomain>.Repository, name, syntax, null, overwrite,
                    Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER, null, null, Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER, null).ToString();
            });
        }

        /// <summary>
        /// A custom quick search of the user saved, renamed and removed as the quick search dialogs
        /// do (SearchService: SaveCustomQuickSearch, EditCustomQuickSearch, RemoveCustomQuickSearch,
        /// no groups); the quick search menu's names (GetCustomQuickSearchItems) after each.
        /// </summary>
        public string SaveRenameAndRemoveQuickSearch(string name, string newName)
        {
            return Try(() =>
            {
                InRequest();
                var service = new WebAccessServices.HttpHandlers.SearchService();
                string repository = WebAccessSite<MetaDomain>.Repository;
                var user = Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER;
                Func<string> names = () => string.Join(", ", service.GetCustomQuickSearchItems(repository).Select(i => i.Name));
                service.SaveCustomQuickSearch(repository, name, "{LF:Name=\"*\"}", user, new string[0]);
                string saved = names();
                string guid = service.GetCustomQuickSearchItems(repository).Single().Guid;
                service.EditCustomQuickSearch(repository, guid, user, new string[0], newName, "{LF:Name=\"*\"}", user, new string[0]);
                string renamed = names();
                service.RemoveCustomQuickSearch(repository, guid, user, new string[0]);
                return saved + " | " + renamed + " | " + names();
            });
        }

        /// <summary>The saved searches of the search pane (SearchService.GetSavedSearches), then the first one opened and run (GetSavedSearch, then the search).</summary>
        public string SavedSearchesAndFirstRun()
        {
            return Try(() =>
            {
                InRequest();
                var service = new WebAccessServices.HttpHandlers.SearchService();
                SavedSearchItem[] items = service.GetSavedSearches(WebAccessSite<MetaDomain>.Repository);
                SavedSearchContent first = service.GetSavedSearch(WebAccessSite<MetaDomain>.Repository, items[0].Name, items[0].Guid,
                    Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER, null);
                return string.Join(", ", items.Select(i => i.Name)) + " | " + first.SearchXml + " -> " + Search(first.SearchXml);
            });
        }

        /// <summary>
        /// Saves a column profile of the user (ColumnListingService.SaveColumnProfile, column codes
        /// as the column selector sends them) and applies it to a folder (SetColumnProfile); gives
        /// the profiles the user can pick and the folder's columns as its listing takes them.
        /// </summary>
        public string ApplyColumnProfile(string profile, string folder, params string[] codes)
        {
            return Try(() =>
            {
                InRequest();
                var service = new WebAccessServices.HttpHandlers.ColumnListingService();
                string repository = WebAccessSite<MetaDomain>.Repository;
                var user = Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER;
                service.SaveColumnProfile(repository, profile, codes.Select(c => new SelectedColumn { Code = c, Width = 120 }).ToArray(), user, null);
                service.SetColumnProfile(repository, m_ids[folder], null, profile, user, null);
                return string.Join(", ", service.GetAvailableColumnProfileNames(repository, false).Select(p => p.name)) + " | "
                    + string.Join(", ", FolderColumns(folder).Select(c => c.m_nColumnType + ":" + c.m_strColCode));
            });
        }

        /// <summary>Saves the order of the user's column profiles (ColumnListingService.SaveColumnOrder, by name and type), then the profiles the user can pick.</summary>
        public string SaveColumnOrder(params string[] profiles)
        {
            return Try(() =>
            {
                InRequest();
                var service = new WebAccessServices.HttpHandlers.ColumnListingService();
                string repository = WebAccessSite<MetaDomain>.Repository;
                bool saved = service.SaveColumnOrder(repository, profiles.Select(p => new ColumnOrderItem { Name = p, Type = Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER }).ToArray());
                return saved + ": " + string.Join(", ", service.GetAvailableColumnProfileNames(repository, false).Select(p => p.name));
            });
        }

        /// <summary>The columns of a folder's listing as the column selector reads them: the folder's own, or those of all folders.</summary>
        private List<Obnevio.WebAccess.Common.UserSettings.NewXmlColumnInstance> FolderColumns(string folder)
        {
            WARepository repo = Repo;
            return repo.SettingsCache.GetUserSettings(repo, true).ColumnsDifferentForEachFolder
                ? repo.NewColumnDisplayManager.GetColumns(Folder.GetFolderInfo(m_ids[folder], repo.Session))
                : repo.NewColumnDisplayManager.GetColumns("allfolders");
        }

        /// <summary>Applies a saved column profile to a folder by its name (ColumnListingService.SetColumnProfile).</summary>
        public string ApplyColumnProfileByName(string profile, string folder)
        {
            return Try(() =>
            {
                InRequest();
                new WebAccessServices.HttpHandlers.ColumnListingService().SetColumnProfile(WebAccessSite<MetaDomain>.Repository, m_ids[folder], null, profile,
                    Obnevio.WebAccess.Common.UserSettings.ObjectOwnerType.CURRENT_USER, null);
                return "applied";
            });
        }

        public int FieldId(string field)
        {
            return Field.GetInfo(field, Repo.Session).Id;
        }

        /// <summary>Deletes entries as ActionsWebService.DeleteEntries does (DeleteServiceManager.StartDelete) and waits: "state percent errors".</summary>
        public string Delete(bool purge, params string[] names)
        {
            return Try(() =>
            {
                InRequest();
                WARepository repo = Repo;
                DeleteServiceManager manager = new DeleteServiceManager(repo);
                Token token = manager.StartDelete(WebAccessSite<MetaDomain>.Repository, names.Select(n => m_ids[n]).ToArray(), -1, "", purge);
                DeleteStatus status = null;
                WaitUntil(() => (status = manager.GetDeleteProgress(token)).State == DeleteState.COMPLETE || status.State == DeleteState.CANCELED);
                return status.State + " " + status.Percent + "% " + string.Join("; ", manager.GetDeleteErrors(token));
            });
        }

        /// <summary>Puts documents under version control with a comment and labels (VersioningService.PutUnderVersionControl).</summary>
        public string VersionControl(string name, string comment, params string[] labels)
        {
            return Try(() =>
            {
                InRequest();
                return new WebAccessServices.HttpHandlers.VersioningService().PutUnderVersionControl(WebAccessSite<MetaDomain>.Repository, new[] { m_ids[name] }, comment, labels).ToString();
            });
        }

        /// <summary>Adds a page with that text to the document (checked out and in, as an edit makes a new version).</summary>
        public string AddPageAndCheckIn(string name, string text)
        {
            return Try(() =>
            {
                string result = CheckOut(name, "edit");
                Document.GetDocumentInfo(m_ids[name], Repo.Session).AppendPage().WriteTextData(text);
                return result + ", " + CheckIn(name);
            });
        }

        /// <summary>Reverts the document to a version (VersioningService.RevertToVersion).</summary>
        public string Revert(string name, int version, bool overrideFieldLoss)
        {
            return Try(() =>
            {
                InRequest();
                return new WebAccessServices.HttpHandlers.VersioningService().RevertToVersion(WebAccessSite<MetaDomain>.Repository, m_ids[name], version, overrideFieldLoss).ToString();
            });
        }

        /// <summary>The versions as the version history shows them (VersioningService.SingleVersionInfo): "number:comment[labels] text pages", then the document's page count.</summary>
        public string Versions(string name, params int[] numbers)
        {
            return Try(() =>
            {
                InRequest();
                VersionInformation[] infos = new WebAccessServices.HttpHandlers.VersioningService().SingleVersionInfo(WebAccessSite<MetaDomain>.Repository, m_ids[name], numbers);
                return string.Join(", ", infos.Select(v => v == null ? "-" : v.VersionNumber + ":" + v.Comment + "[" + v.Labels + "] " + v.TextPages))
                    + " | now " + Document.GetDocumentInfo(m_ids[name], Repo.Session).GetStatistics().PageCount + " pages";
            });
        }

        public string Path(string name)
        {
            return Try(() => Entry.GetEntryInfo(m_ids[name], Repo.Session).Path);
        }

        /// <summary>The properties pane's view of a document (RMEntry's EntryProperties, extended): "checked out by, locked by, pages, latest version, edoc".</summary>
        public string Properties(string name)
        {
            return Try(() =>
            {
                InRequest();
                WARepository repo = Repo;
                var p = new EntryProperties(Document.GetDocumentInfo(m_ids[name], repo.Session), repo, true);
                return "out:" + p.CheckedOutBy + " locked:" + p.LockedBy + " pages:" + p.PageCount + " version:" + p.LatestVersion + " edoc:" + p.IsEdoc + " geo:" + p.HasGeographyData;
            });
        }
    }
}
