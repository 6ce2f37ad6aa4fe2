using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Dialogs;
using Obnevio.WebAccess.Dialogs.Pickers;
using Contracts.WebAccess;
using WebAccessServices.HttpHandlers;
using Xunit;
using FieldInfo = Obnevio.RepositoryAccess.FieldInfo;

namespace Obnevio.Tests.Dialogs
{
    /// <summary>
    /// The web app's dialogs (check-out and check-in of electronic files, the check-in and
    /// check-out details dialogs, the clipboard's confirm and wait pages, the rename dialog, the
    /// relationship picker, the folder-with-metadata page) and the services they call (clipboard and its undo,
    /// check-out, rename) run as requests of a browser session that begins behind the licence check.
    /// </summary>
    [Collection("Web app session")]
    public class DialogTests
    {
        private const string Repo = WebAccessSite<DialogDomain>.Repository;

        [Fact]
        public void AnElectronicFileIsCheckedOutAndOfferedForCheckInOnlyToItsOwner()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);
                int id = site.Site.AddDocument("Notes");

                Assert.Contains("\"checkedOut\":false,\"checkOutRight\":true", site.Site.CheckOutPage(id));
                Assert.Contains("\"canCheckIn\":false,\"checkinNotAllowedReason\":\"CHECKIN_PAGE_ERROR_CHECKED_OUT_OWNER Notes\"", site.Site.CheckInPage(id, "checkin"));
                Assert.Contains("\"canCheckIn\":false,\"checkinNotAllowedReason\":\"CHECKIN_PAGE_ERROR_DOCUMENT_NOT_FOUND\"", site.Site.CheckInPage(id + 100, "checkin"));

                Assert.Equal("true", site.Site.CheckOut(id));
                Assert.Contains("\"checkedOut\":true", site.Site.CheckOutPage(id));
                string checkIn = site.Site.CheckInPage(id, "checkin-overwrite");
                Assert.Contains("\"canCheckIn\":true", checkIn);
                Assert.Contains("\"checkinTypes\":[{\"name\":\"SAVE_AS_NEW_VERSION\",\"value\":0,\"enabled\":true},{\"name\":\"SAVE_AS_NEW_DOCUMENT\",\"value\":1,\"enabled\":true},{\"name\":\"OVERWRITE_EXISTING_DOCUMENT\",\"value\":2,\"enabled\":true}],\"selectedType\":\"2\"", checkIn);

                Assert.Equal("true", site.Site.CheckIn(id));
                Assert.Contains("\"checkedOut\":false,\"checkOutRight\":true", site.Site.CheckOutPage(id));
            }
        }

        [Fact]
        public void TheCheckOutDialogRefusesAUserWhoMayOnlyReadTheDocument()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);
                int id = site.Site.AddDocument("Notes");
                site.Site.SignInAsReader();

                Assert.Contains("\"checkedOut\":false,\"checkOutRight\":false", site.Site.CheckOutPage(id));
            }
        }

        [Fact]
        public void TheCheckInDialogOffersTheOptionsTheRightsAllowAndLocksARequestedOne()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);
                int id = site.Site.AddDocument("Notes");
                site.Site.CheckOut(id);

                Assert.Equal("CHECK_IN_PAGE_TITLE {\"error\":false,\"options\":[{\"name\":\"SAVE_AS_NEW_VERSION\",\"value\":0,\"enabled\":true},{\"name\":\"SAVE_AS_NEW_DOCUMENT\",\"value\":1,\"enabled\":true},{\"name\":\"OVERWRITE_EXISTING_DOCUMENT\",\"value\":2,\"enabled\":true}],\"initialValue\":0,\"selectEnabled\":true}",
                    site.Site.CheckInDialog(id, ""));
                Assert.EndsWith("\"initialValue\":2,\"selectEnabled\":false}", site.Site.CheckInDialog(id, "Overwrite"));
                Assert.Contains("\"versionControlled\":false,\"checkinTypes\":[{\"name\":\"SAVE_AS_NEW_VERSION\",\"value\":0,\"enabled\":true},{\"name\":\"OVERWRITE_EXISTING_DOCUMENT\",\"value\":2,\"enabled\":true},{\"name\":\"SAVE_AS_NEW_DOCUMENT\",\"value\":1,\"enabled\":true}],\"errorText\":\"\",\"defaultCheckinType\":2,\"selectEnabled\":false",
                    site.Site.CheckinCheckoutDialog(id, "overwrite"));
            }
        }

        [Fact]
        public void TheClipboardServiceMovesTwoDocumentsIntoAFolderAfterTheConfirmAndWaitPagesShowTheMove()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("true {\"success\":true,\"confirmDialog\":true} | CONFIRM {\"mode\":\"Message\",\"pageCount\":0,\"messageText\":\"MOVE_ENTRY_CONFIRM_FORMATTER X_ENTRIES_FORMATTER 2  Archive\",\"selectedPage\":-1,\"copyACLs\":true,\"hiddenDialogConfirmType\":\"CONFIRM_MOVE_COPY\"} | source 0 target 0 count 2 MOVING_ENTRIES_FORMATTER"
                    + " | FINISHED : \\Archive\\First, \\Archive\\Second",
                    site.Site.ConfirmAndWaitForMove());
            }
        }

        [Fact]
        public void TheClipboardServiceCopiesADocumentAShortcutAndAFolderRenamingACopyWhoseNameIsTaken()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("COPY_ENTRY_CONFIRM_FORMATTER X_ENTRIES_FORMATTER 3 Archive | FINISHED  | Notes (2): some text, Notes link -> Notes, \\Archive\\Cases\\Minutes",
                    site.Site.CopyIntoAFolderWithANameTaken());
            }
        }

        [Fact]
        public void ADocumentPastedAsAShortcutGivesTheShortcutItsName()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("FINISHED  | SHORTCUT_TO_X_FORMATTER Notes -> Notes", site.Site.PasteAsShortcut());
            }
        }

        [Fact]
        public void UndoingACopyOfADocumentAndAFolderAsksToConfirmTheirRemovalAndRemovesThem()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("MOVE_TO_RECYCLE_BIN_FORMATTER FOLDERS_FORMATTER 1AND_DOCUMENTS_FORMATTER 1 | true REMOVED_MULTIPLE_ENTRIES | Archive holds: ",
                    site.Site.UndoCopyOfADocumentAndAFolder());
            }
        }

        [Fact]
        public void UndoingACopyOfADocumentAndAShortcutWithTheRecycleBinOffRemovesThem()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("true REMOVED_MULTIPLE_ENTRIES | Archive holds: ", site.Site.UndoCopyOfADocumentAndAShortcutWithTheRecycleBinOff());
            }
        }

        [Fact]
        public void ACheckOutAndACheckInThroughTheCICOServiceCarryTheirCommentsToTheDetailsDialogAndTheNewVersion()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                string result = site.Site.CheckOutAndInWithComments("editing", "typo fixed");
                Assert.Matches("^true \\| CHECK_OUT_DETAILS_TITLE \\{\"documentName\":\"Plan\",\"path\":\"\\\\\\\\Plan\",\"checkoutOwner\":\"admin\",\"checkoutDate\":\"[^\"]+\",\"versionComment\":\"editing\",\"readOnly\":false\\} \\| ", result);
                Assert.EndsWith(" | true | CHECK_OUT_DETAILS_TITLE {\"documentName\":\"Plan\",\"path\":\"\\\\Plan\",\"checkoutOwner\":null,\"checkoutDate\":null,\"versionComment\":null,\"readOnly\":true} | 1:, 2:typo fixed", result);
            }
        }

        [Fact]
        public void TheRenameDialogShowsTheNameAndTheDocumentServiceRenames()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);
                int id = site.Site.AddDocument("Notes");

                Assert.Equal("RENAME_FORMATTER Notes {\"oldName\":\"Notes\",\"newName\":\"Notes\"} | {\"id\":ID,\"name\":\"Minutes\"} | \\Minutes", site.Site.Rename(id, "Minutes"));
            }
        }

        [Fact]
        public void AnEmptyNameAndAMissingIdAreRefusedAndNothingChanges()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("RENAME_FORMATTER Notes {\"oldName\":\"Notes\",\"newName\":\"Notes\"} | Exception: Invalid entry name:  | \\Notes | Exception: Entry 999 not found."
                    + " | FINISHED COPY_ERROR_FORMATTER_SINGLE <br/><br/>Entry 999 not found.", site.Site.Mistakes());
            }
        }

        [Fact]
        public void TheClipboardAsksWhereAMovedDocumentsPagesGoInTheTargetDocument()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("INSERT_PAGES PagePicker 3 CONFIRM_INSERT_BEFORE_PAGE", site.Site.ConfirmMoveOntoADocument());
            }
        }

        [Fact]
        public void TheRelationshipPickerListsEachLinkTypeInBothDirectionsOnce()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                Assert.Equal("RELATIONSHIPS {\"relationshipInfo\":[{\"id\":\"S1\",\"name\":\"Parent\"},{\"id\":\"D1\",\"name\":\"Child\"},{\"id\":\"S2\",\"name\":\"Related\"}]}",
                    site.Site.RelationshipPicker(new[] { "Parent", "Child" }, new[] { "Related", "Related" }));
            }
        }

        [Fact]
        public void TheFolderWithMetadataPageMakesTheFolderWithItsTemplateFieldsAndShortcutsAndNamesWhatItCouldNotSet()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);
                int notes = site.Site.AddDocument("Notes");

                Assert.Equal("\\Cases\\2025 Case Acme Corpo 12.5: Notes -> Notes | [\"999\"] | [\"Client\"] | false",
                    site.Site.MakeFolderWithMetadata("Cases", "2025", notes, "Acme Corporation", "12.5"));
            }
        }

        [Fact]
        public void TheFolderWithMetadataPageOpenedWithoutAFolderAsksForOneAtTheRootAndWithAFolderGoesBackToIt()
        {
            using (var site = new WebAccessSite<DialogDomain>())
            {
                site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<DialogDomain>.Password);

                // the repository named by db, no id: a new folder at the root
                Assert.Equal("None True True ", site.Site.FolderWithMetadataPage("db=" + Repo + "&origin=https%3a%2f%2fhost.example"));
                // an existing folder without needUpdate: back to it
                Assert.StartsWith("None False False Browse.aspx", site.Site.FolderWithMetadataPage("repo=" + Repo + "&origin=https%3a%2f%2fhost.example&id=1"));
            }
        }
    }

    /// <summary>
    /// Runs the dialogs' pages in the session as the web server would: each page class stands in
    /// for its compiled markup (a subclass that creates the controls the markup declares), and the
    /// dialog master page is the one the markup names. Results come back as text.
    /// </summary>
    public sealed class DialogDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<DialogDomain>.Repository;

        /// <summary>A document with a small electronic file in the root folder; its id.</summary>
        public int AddDocument(string name)
        {
            ISession session = Repository(Repo).Session;
            DocumentInfo document = new DocumentInfo(session);
            document.Create(Folder.GetRootFolder(session), name, "DEFAULT", EntryNameOption.None);
            byte[] bytes = Encoding.UTF8.GetBytes("some text");
            using (Stream stream = document.WriteEdoc("text/plain", bytes.Length))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            document.SetExtension("txt");
            return document.Id;
        }

        /// <summary>/svc/CICOService.ashx/CheckoutDocument, as the check-out dialog calls it.</summary>
        public string CheckOut(int id)
        {
            return Call(() => new CICOService().CheckoutDocument(Repo, id, "editing"));
        }

        /// <summary>/svc/CICOService.ashx/CheckinDocument, as the check-in dialog calls it.</summary>
        public string CheckIn(int id)
        {
            return Call(() => new CICOService().CheckinDocument(Repo, id, 0));
        }

        /// <summary>
        /// A document under version control is checked out with a comment and checked in with
        /// another through CICOService; Dialogs/CheckoutDetails.aspx is asked after each:
        /// "check-out | details | check-in | details | versions".
        /// </summary>
        public string CheckOutAndInWithComments(string outComment, string inComment)
        {
            int id = AddDocument("Plan");
            Document.GetDocumentInfo(id, Repository(Repo).Session).PutUnderVersionControl();
            var service = new CICOService();
            string checkOut = Call(() => service.CheckoutDocument(Repo, id, outComment));
            string details = RunDialog(new CheckoutDetailsMarkup(), "/Dialogs/CheckoutDetails.aspx", "r=" + Repo + "&i=" + id);
            string checkIn = Call(() => service.CheckinDocNewVersion(Repo, id, 0, inComment));
            string after = RunDialog(new CheckoutDetailsMarkup(), "/Dialogs/CheckoutDetails.aspx", "r=" + Repo + "&i=" + id);
            return checkOut + " | " + details + " | " + checkIn + " | " + after + " | "
                + string.Join(", ", Document.GetDocumentInfo(id, Repository(Repo).Session).GetVersionHistory().Select(v => v.Version + ":" + v.Comment));
        }

        /// <summary>Dialogs/RenameDialog.aspx, then /svc/DocumentService.ashx/RenameEntry, then the entry's path: "dialog | answer | path".</summary>
        public string Rename(int id, string newName)
        {
            string dialog = RunDialog(new RenameDialogMarkup(), "/Dialogs/RenameDialog.aspx", "r=" + Repo + "&i=" + id);
            string answer = Call(() => new DocumentService().RenameEntry(Repo, id, newName));
            return dialog + " | " + answer.Replace(id.ToString(), "ID") + " | " + Entry.GetEntryInfo(id, Repository(Repo).Session).Path;
        }

        /// <summary>
        /// Harmless mistakes through the services: a rename to an empty name, then a check-out and
        /// a copy of an id that is not there: "rename | check-out | paste".
        /// </summary>
        public string Mistakes()
        {
            int id = AddDocument("Notes");
            FolderInfo archive = new FolderInfo(Repository(Repo).Session);
            archive.Create(Folder.GetRootFolder(Repository(Repo).Session), "Archive", EntryNameOption.None);
            SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":999}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + archive.Id + "}}", ClipboardCommand.COPY);
            return Rename(id, "") + " | " + Call(() => new CICOService().CheckoutDocument(Repo, 999, "editing")) + " | " + Paste();
        }

        /// <summary>A call of the browser to a JSON service, in a request of this session: its answer as the service serializes it, or the error.</summary>
        private string Call(Func<object> call)
        {
            try
            {
                return new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(Imaging.HandlerRequest.InRequest(Session, call));
            }
            catch (InvalidOperationException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Adds the user "reader" as the management page does, lets it browse and read every entry,
        /// and signs the session in as that user behind the licence check.
        /// </summary>
        public void SignInAsReader()
        {
            WARepository repo = Repository(Repo);
            string sid = Obnevio.WebAccess.Common.Management.MetadataManagementHelper.GetUser(repo).AddAccount(new Obnevio.WebAccess.Common.Management.WebLfUser { Name = "reader", Password = "Reader-Pw1" });
            EntryInfo root = Entry.GetEntryInfo(1, repo.Session);
            EntrySecurity security = root.GetAccessControl();
            new AccessControlEntry(security, new AccountReference(new System.Security.Principal.SecurityIdentifier(sid), repo.Session), EntryAccessScope.ThisEntryAndSubEntries).SetAllowedRights(EntryRights.Browse | EntryRights.Rea);
            root.SetAccessControl(security);
            root.Save();
            SignOut();
            SignInBehindLicence(Repo, "reader", "Reader-Pw1");
        }

        /// <summary>ElectricalFileCheckOut.aspx?db=Repo&amp;id=: the dialog data it hands the browser.</summary>
        public string CheckOutPage(int id)
        {
            var page = new CheckOutPageMarkup();
            return Run(page, "/ElectricalFileCheckOut.aspx", "db=" + Repo + "&id=" + id, () => page.Controller.Attributes["dialog-data"]);
        }

        /// <summary>ElectronicFileCheckIn.aspx?db=Repo&amp;id=&amp;mode=: the dialog data it hands the browser.</summary>
        public string CheckInPage(int id, string mode)
        {
            var page = new CheckInPageMarkup();
            return Run(page, "/ElectronicFileCheckIn.aspx", "db=" + Repo + "&id=" + id + "&mode=" + mode, () => page.Controller.Attributes["dialog-data"]);
        }

        /// <summary>Dialogs/CheckInDocument.aspx?r=Repo&amp;i=&amp;edoccheckinoption=: "title dialog-data".</summary>
        public string CheckInDialog(int id, string option)
        {
            return RunDialog(new CheckInDocumentMarkup(), "/Dialogs/CheckInDocument.aspx", "r=" + Repo + "&i=" + id + "&edoccheckinoption=" + option);
        }

        /// <summary>Dialogs/CheckinCheckoutDocument.aspx?r=Repo&amp;i=&amp;m=ci&amp;edoccheckinoption=: "title dialog-data".</summary>
        public string CheckinCheckoutDialog(int id, string option)
        {
            return RunDialog(new CheckinCheckoutDocumentMarkup(), "/Dialogs/CheckinCheckoutDocument.aspx", "r=" + Repo + "&i=" + id + "&m=ci&edoccheckinoption=" + option);
        }

        /// <summary>
        /// Two documents are cut and pasted onto a folder through the clipboard service, asking
        /// Dialogs/ClipboardConfirm.aspx and Dialogs/ClipboardWaitPage.aspx on the way: "target's
        /// answer | title dialog-data | source target count formatter | paste: the documents' paths".
        /// </summary>
        public string ConfirmAndWaitForMove()
        {
            int first = AddDocument("First");
            int second = AddDocument("Second");
            FolderInfo folder = new FolderInfo(Repository(Repo).Session);
            folder.Create(Folder.GetRootFolder(Repository(Repo).Session), "Archive", EntryNameOption.None);
            string target = SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + first + "},{\"id\":" + second + "}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + folder.Id + "}}");

            string confirm = RunDialog(new ClipboardConfirmMarkup(), "/Dialogs/ClipboardConfirm.aspx", "r=" + Repo);
            var wait = new ClipboardWaitPageMarkup();
            Run(wait, "/Dialogs/ClipboardWaitPage.aspx", "r=" + Repo, () => "");
            return target + " | " + confirm + " | source " + wait.SourceType + " target " + wait.TargetType + " count " + wait.Count + " " + wait.Formatter
                + " | " + Paste() + ": " + Entry.GetEntryInfo(first, Repository(Repo).Session).Path + ", " + Entry.GetEntryInfo(second, Repository(Repo).Session).Path;
        }

        /// <summary>
        /// A document, a shortcut to it and a folder holding a document are copied through the
        /// clipboard service into \Archive, which holds a document of the first one's name:
        /// "confirm dialog's text | paste | the copies (an electronic file's text, a shortcut's target)".
        /// </summary>
        public string CopyIntoAFolderWithANameTaken()
        {
            ISession session = Repository(Repo).Session;
            int notes = AddDocument("Notes");
            int link = Shortcut.Create(Folder.GetRootFolder(session), "Notes link", Entry.GetEntryInfo(notes, session), EntryNameOption.None, session);
            FolderInfo cases = new FolderInfo(session);
            cases.Create(Folder.GetRootFolder(session), "Cases", EntryNameOption.None);
            new DocumentInfo(session).Create(cases, "Minutes", "DEFAULT", EntryNameOption.None);
            FolderInfo archive = new FolderInfo(session);
            archive.Create(Folder.GetRootFolder(session), "Archive", EntryNameOption.None);
            new DocumentInfo(session).Create(archive, "Notes", "DEFAULT", EntryNameOption.None);
            SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + notes + "},{\"id\":" + link + "},{\"id\":" + cases.Id + "}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + archive.Id + "}}", ClipboardCommand.COPY);

            var confirm = new ClipboardConfirmMarkup();
            Run(confirm, "/Dialogs/ClipboardConfirm.aspx", "r=" + Repo, () => "");
            string paste = Paste();
            DocumentInfo copy = (DocumentInfo)Entry.GetEntryInfo("\\Archive\\Notes (2)", session);
            string text;
            using (var reader = new StreamReader(copy.ReadEdoc(out text)))
            {
                text = reader.ReadToEnd();
            }
            var shortcut = (ShortcutInfo)Entry.GetEntryInfo("\\Archive\\Notes link", session);
            return ((ClipboardConfirm.DialogData)confirm.DialogMaster.DialogData).messageText + " | " + paste + " | " + copy.Name + ": " + text
                + ", " + shortcut.Name + " -> " + Entry.GetEntryInfo(shortcut.TargetId, session).Name + ", " + Entry.GetEntryInfo("\\Archive\\Cases\\Minutes", session).Path;
        }

        /// <summary>
        /// A document is copied through the clipboard service and pasted into \Archive as a shortcut:
        /// "paste | what \Archive holds: name -> target".
        /// </summary>
        public string PasteAsShortcut()
        {
            ISession session = Repository(Repo).Session;
            int notes = AddDocument("Notes");
            FolderInfo archive = new FolderInfo(session);
            archive.Create(Folder.GetRootFolder(session), "Archive", EntryNameOption.None);
            SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + notes + "}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + archive.Id + "}}", ClipboardCommand.COPY, ClipboardCommand.PASTE_SHORTCUT);
            string paste = Paste();
            return paste + " | " + string.Join(", ", Children(archive.Id).Select(e => e.Name + " -> " + Entry.GetEntryInfo(((ShortcutInfo)e).TargetId, session).Name));
        }

        /// <summary>
        /// A document and a folder are copied through the clipboard service into \Archive; the
        /// session's undo list asked for the confirmation of undoing it (UndoManager.GetDisplayWarning),
        /// then the undo through /svc/UndoService.ashx/ExecuteUndoCommand:
        /// "confirmation | success message | what \Archive still holds".
        /// </summary>
        public string UndoCopyOfADocumentAndAFolder()
        {
            ISession session = Repository(Repo).Session;
            int notes = AddDocument("Notes");
            FolderInfo cases = new FolderInfo(session);
            cases.Create(Folder.GetRootFolder(session), "Cases", EntryNameOption.None);
            FolderInfo archive = new FolderInfo(session);
            archive.Create(Folder.GetRootFolder(session), "Archive", EntryNameOption.None);
            SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + notes + "},{\"id\":" + cases.Id + "}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + archive.Id + "}}", ClipboardCommand.COPY);
            Paste();
            string confirmation = Imaging.HandlerRequest.InRequest(Session, () => WebAccessSession.GetSessionObject(Session).UndoManager.GetDisplayWarning(Repo, true));
            UndoResult undo = Imaging.HandlerRequest.InRequest(Session, () => new UndoService().ExecuteUndoCommand(Repo));
            return confirmation + " | " + undo.success.ToString().ToLowerInvariant() + " " + undo.message + " | Archive holds: " + string.Join(", ", Children(archive.Id).Select(e => e.Name));
        }

        /// <summary>
        /// The recycle bin is turned off in the repository options; a document and a shortcut to
        /// it are copied through the clipboard service into \Archive, then the copy is undone
        /// through /svc/UndoService.ashx/ExecuteUndoCommand: "success message | what \Archive still holds".
        /// </summary>
        public string UndoCopyOfADocumentAndAShortcutWithTheRecycleBinOff()
        {
            ISession session = Repository(Repo).Session;
            RepositoryOptions options = Obnevio.RepositoryAccess.Repository.GetOptions(session);
            options.UseRecycleBin = false;
            options.Save();
            int notes = AddDocument("Notes");
            int link = Shortcut.Create(Folder.GetRootFolder(session), "Notes link", Entry.GetEntryInfo(notes, session), EntryNameOption.None, session);
            FolderInfo archive = new FolderInfo(session);
            archive.Create(Folder.GetRootFolder(session), "Archive", EntryNameOption.None);
            SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + notes + "},{\"id\":" + link + "}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + archive.Id + "}}", ClipboardCommand.COPY);
            Paste();
            UndoResult undo = Imaging.HandlerRequest.InRequest(Session, () => new UndoService().ExecuteUndoCommand(Repo));
            return undo.success.ToString().ToLowerInvariant() + " " + undo.message + " | Archive holds: " + string.Join(", ", Children(archive.Id).Select(e => e.Name));
        }

        /// <summary>The entries in the folder, as its listing gives them.</summary>
        private EntryInfo[] Children(int folderId)
        {
            ISession session = Repository(Repo).Session;
            FolderInfo folder = Folder.GetFolderInfo(folderId, session);
            using (FolderListing listing = folder.OpenFolderListing(new EntryListingSettings()))
            {
                return listing.Select(r => Entry.GetEntryInfo(folder.Path + "\\" + (string)r[SystemColumn.Name], session)).ToArray();
            }
        }

        /// <summary>
        /// A document is cut and pasted onto a document of two pages: Dialogs/ClipboardConfirm.aspx
        /// shows the page picker: "title mode page-to-insert-before confirm-type".
        /// </summary>
        public string ConfirmMoveOntoADocument()
        {
            int source = AddDocument("Source");
            int target = AddDocument("Target");
            DocumentInfo document = Document.GetDocumentInfo(target, Repository(Repo).Session);
            document.AppendPage().WriteTextData("one");
            document.AppendPage().WriteTextData("two");
            SetClipboard("{\"type\":\"ENTRIES\",\"items\":[{\"id\":" + source + "}]}", "{\"type\":\"ENTRIES\",\"item\":{\"id\":" + target + "}}");

            var page = new ClipboardConfirmMarkup();
            string shown = RunDialog(page, "/Dialogs/ClipboardConfirm.aspx", "r=" + Repo);
            var data = (ClipboardConfirm.DialogData)page.DialogMaster.DialogData;
            return page.DialogMaster.TitleKey + " " + data.mode + " " + data.selectedPage + " " + data.hiddenDialogConfirmType;
        }

        /// <summary>Link types with the labels given (source, target), then Dialogs/Pickers/RelationshipPicker.aspx: "title dialog-data".</summary>
        public string RelationshipPicker(params string[][] labels)
        {
            foreach (string[] pair in labels)
            {
                EntryLinkType.Create(new EntryLinkTypeInfo { SourceLabel = pair[0], TargetLabel = pair[1], Description = "" }, false, Repository(Repo).Session);
            }
            return RunDialog(new RelationshipPickerMarkup(), "/Dialogs/Pickers/RelationshipPicker.aspx", "r=" + Repo);
        }

        /// <summary>ViewOrCreateFolderWithMetadata.aspx with the query: what its start leaves for the page's script, "error metadata-asked path-asked redirect".</summary>
        public string FolderWithMetadataPage(string query)
        {
            var page = new FolderWithMetadataMarkup();
            return Run(page, "/ViewOrCreateFolderWithMetadata.aspx", query, () => page.Start);
        }

        /// <summary>
        /// ViewOrCreateFolderWithMetadata's page method HandleMessage, making the named folder under
        /// the path with the template Case (fields Client, text of 10, and Amount), the values given
        /// by field name (an unknown name stands for an unknown field id) and a shortcut to an entry:
        /// "path template field values: shortcut -> target | invalid field ids | cut values | failed".
        /// </summary>
        public string MakeFolderWithMetadata(string path, string name, int shortcutTo, string client, string amount)
        {
            ISession session = Repository(Repo).Session;
            FieldInfo clientField = Field.Create(new FieldInfo { Name = "Client", FieldType = FieldType.String, Length = 10 }, false, session);
            FieldInfo amountField = Field.Create(new FieldInfo { Name = "Amount", FieldType = FieldType.Number }, false, session);
            var template = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Case" };
            template.AddField(clientField);
            template.AddField(amountField);
            int templateId = Template.Create(template, false, session).Id;
            string fields = "{\"" + clientField.Id + "\":\"" + client + "\",\"" + amountField.Id + "\":\"" + amount + "\",\"999\":\"x\"}";
            BeginRequest();
            try
            {
                string answer = ViewOrCreateFolderWithMetadata.HandleMessage(Repo, path, templateId.ToString(), fields, "[\"" + shortcutTo + "\"]", name, 0);
                var result = (System.Collections.Generic.Dictionary<string, object>)new System.Web.Script.Serialization.JavaScriptSerializer().DeserializeObject(answer);
                if (!string.IsNullOrEmpty((string)result["ErrorMessage"]))
                {
                    return answer;
                }
                FolderInfo folder = Folder.GetFolderInfo(int.Parse((string)result["FolderId"]), session);
                FieldValueCollection values = folder.GetFieldValues();
                EntryInfo shortcut = Entry.GetEntryInfo(folder.Path + "\\Notes", session);
                string target = Entry.GetEntryInfo(((ShortcutInfo)shortcut).TargetId, session).Name;
                return folder.Path + " " + folder.TemplateName + " " + values["Client"] + " " + values["Amount"] + ": " + shortcut.Name + " -> " + target
                    + " | " + result["InvalidFieldIds"] + " | " + ((string)result["InvalidFieldValues"]).Replace(clientField.Id.ToString(), "Client") + " | " + result["IsMetadataFailed"];
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>What is cut or copied and where it goes, through /svc/ClipboardService.ashx (the objects as the browser's JSON gives them): the target's answer.</summary>
        private string SetClipboard(string source, string target, ClipboardCommand command = ClipboardCommand.CUT, ClipboardCommand targetCommand = ClipboardCommand.PASTE)
        {
            var json = new System.Web.Script.Serialization.JavaScriptSerializer();
            var service = new ClipboardService();
            return Call(() => service.SetClipboard(Repo, command, json.DeserializeObject(source))) + " "
                + Call(() => service.SetClipboardTarget(Repo, targetCommand, json.DeserializeObject(target)));
        }

        /// <summary>The paste through /svc/ClipboardService.ashx/ExecuteClipboardCommand, its status polled until it ends: "state error".</summary>
        private string Paste()
        {
            var service = new ClipboardService();
            Call(() => service.ExecuteClipboardCommand(Repo, new System.Collections.Generic.Dictionary<string, object>()));
            ClipboardStatus status = null;
            for (DateTime until = DateTime.Now.AddSeconds(60); DateTime.Now < until; System.Threading.Thread.Sleep(50))
            {
                Call(() => status = service.GetClipboardStatus(Repo));
                if (status.State != (int)ClipboardState.IN_PROGRESS && status.State != (int)ClipboardState.NOT_STARTED)
                    break;
            }
            return (ClipboardState)status.State + " " + status.errorMessage;
        }

        private string RunDialog(IDialogMarkup page, string path, string query)
        {
            return Run((Page)page, path, query, () => page.DialogMaster.TitleKey + " " + page.DialogMaster.Body.Attributes["dialog-data"]);
        }



        /// <summary>The dialog master page (Dialogs/AngularMasterDialog.Master) with the controls its markup declares.</summary>
        public sealed class DialogMasterMarkup : AngularMasterDialog
        {
            public DialogMasterMarkup()
            {
                TitleString = new Localizer();
                headerDiv = new HtmlGenericControl("div");
                bodyDiv = new HtmlGenericControl("div");
                footerDiv = new HtmlGenericControl("div");
                helpButton = new HtmlButton();
            }

            public HtmlGenericControl Body { get { return bodyDiv; } }
        }

        private interface IDialogMarkup
        {
            DialogMasterMarkup DialogMaster { get; }
        }

        /// <summary>Gives a page its master page as its markup's MasterPageFile does.</summary>
        private static DialogMasterMarkup UseMaster(Page page)
        {
            var master = new DialogMasterMarkup();
            typeof(Page).GetField("masterPageFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, "~/Dialogs/AngularMasterDialog.Master");
            typeof(Page).GetField("masterPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(page, master);
            return master;
        }

        private sealed class CheckOutPageMarkup : ElectricalFileCheckOut
        {
            public CheckOutPageMarkup()
            {
                ElectronicFileCheckOutController = new HtmlGenericControl("div");
                MsgOpWarning = new HtmlGenericControl("div");
            }

            public HtmlGenericControl Controller { get { return ElectronicFileCheckOutController; } }
        }

        private sealed class CheckInPageMarkup : ElectronicFileCheckIn
        {
            public CheckInPageMarkup()
            {
                ElectronicFileCheckInController = new HtmlGenericControl("div");
                MsgOpWarning = new HtmlGenericControl("div");
            }

            public HtmlGenericControl Controller { get { return ElectronicFileCheckInController; } }
        }

        private sealed class CheckInDocumentMarkup : CheckInDocument, IDialogMarkup
        {
            public CheckInDocumentMarkup()
            {
                LFFilePathValue = new System.Web.UI.WebControls.Label();
                ErrorLabel = new System.Web.UI.WebControls.Label();
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }

        private sealed class CheckinCheckoutDocumentMarkup : CheckinCheckoutDocument, IDialogMarkup
        {
            public CheckinCheckoutDocumentMarkup()
            {
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }

        private sealed class ClipboardConfirmMarkup : ClipboardConfirm, IDialogMarkup
        {
            public ClipboardConfirmMarkup()
            {
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }

        private sealed class CheckoutDetailsMarkup : CheckoutDetails, IDialogMarkup
        {
            public CheckoutDetailsMarkup()
            {
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }

        private sealed class RenameDialogMarkup : RenameDialog, IDialogMarkup
        {
            public RenameDialogMarkup()
            {
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }

        private sealed class ClipboardWaitPageMarkup : ClipboardWaitPage, IDialogMarkup
        {
            public ClipboardWaitPageMarkup()
            {
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }

        private sealed class FolderWithMetadataMarkup : ViewOrCreateFolderWithMetadata
        {
            public string Start { get { return InitError + " " + NeedGetMetadata + " " + NeedPath + " " + RedirectTo; } }
        }

        private sealed class RelationshipPickerMarkup : RelationshipPicker, IDialogMarkup
        {
            public RelationshipPickerMarkup()
            {
                DialogMaster = UseMaster(this);
            }

            public DialogMasterMarkup DialogMaster { get; }
        }
    }
}
