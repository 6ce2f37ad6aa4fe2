using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.UI;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Dialogs;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Dialogs;
using Xunit;
using FieldInfo = Obnevio.RepositoryAccess.FieldInfo;

namespace Obnevio.Tests.ImportDialog
{
    /// <summary>The import dialog (Dialogs/ImportDialog.aspx) asked by a browser session behind the licence check for an uploaded file.</summary>
    [Collection("Web app session")]
    public class ImportDialogTests
    {
        [Fact]
        public void TheImportDialogOffersTheFolderVolumesAndTheMetadataTheMailSettingsGiveAnUploadedMail()
        {
            using (var site = new WebAccessSite<ImportDialogDomain>())
            {
                site.Site.SignInBehindLicence(WebAccessSite<ImportDialogDomain>.Repository, "admin", WebAccessSite<ImportDialogDomain>.Password);
                string mail = "From: \"Ann Smith\" <ann@example.org>\r\nTo: Bob Jones <bob@example.org>\r\nSubject: Quarterly figures\r\nDate: Tue, 3 Mar 2026 10:14:00 +0000\r\n"
                    + "Content-Type: text/plain; charset=utf-8\r\n\r\nThe quarterly figures are attached.\r\n";

                string data = site.Site.ImportDialogForNewVersion("figures.eml", Encoding.UTF8.GetBytes(mail));

                Assert.Contains("\"currentFolderId\":2,\"currentFolderPath\":\"\\\\Cases\"", data);
                Assert.Contains("\"volumes\":[{\"name\":\"\\u003cUSE_PARENT_FOLDER_DEFAULT_VOLUME\\u003e\",\"id\":-1,\"permission\":2147483647},{\"name\":\"DEFAULT\",\"id\":1,", data);
                Assert.Contains("\"defaultMetadata\":{\"templateId\":", data);
                Assert.Contains("\"templateName\":\"Invoice\"", data);
                Assert.Contains("\"name\":\"Topic\"", data);
                Assert.Contains("\"value\":\"Quarterly\"", data);
                Assert.Contains("\"initialLatitude\":52.5,\"initialLongitude\":13.4,\"initialLocationDescription\":\"Berlin\"", data);
                Assert.Contains("\"enablePreview\":true", data);
            }
        }
    }

    public sealed class ImportDialogDomain : WebAccessDomain
    {
        /// <summary>
        /// A document Notes in the folder \Cases, placed in Berlin; the user's mail import settings
        /// (template Invoice whose field Topic of 9 characters gets the subject); the mail uploaded.
        /// Then Dialogs/ImportDialog.aspx?r=Repo&amp;e=eml&amp;n=1&amp;c=1&amp;t=upload&amp;o=Notes (a new
        /// version of Notes): the dialog data the browser gets.
        /// </summary>
        public string ImportDialogForNewVersion(string fileName, byte[] content)
        {
            WARepository repo = Repository(WebAccessSite<ImportDialogDomain>.Repository);
            FolderInfo cases = new FolderInfo(repo.Session);
            cases.Create(Folder.GetRootFolder(repo.Session), "Cases", EntryNameOption.None);
            DocumentInfo notes = new DocumentInfo(repo.Session);
            notes.Create(cases, "Notes", "DEFAULT", EntryNameOption.None);
            notes.SetGeographyData(new EntryGeography { GeoObject = Obnevio.RepositoryAccess.Spatial.GeoConverter.WktToEwkb("POINT (13.4 52.5)", 4326), Text = "Berlin" });

            FieldInfo topic = Field.Create(new FieldInfo { Name = "Topic", FieldType = FieldType.String, Length = 9 }, false, repo.Session);
            var invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(topic);
            Template.Create(invoice, false, repo.Session);
            var settings = repo.SettingsCache.GetUserSettings(repo, true);
            settings["[SETTINGS]MsgImp_Template"] = "Invoice";
            settings["[SETTINGS]MsgImp_Field_Topic"] = "7";
            Token upload = UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "");

            var page = new ImportDialogMarkup();
            return Run(page, "/Dialogs/ImportDialog.aspx", "r=" + repo.Name + "&e=eml&n=1&c=1&t=" + upload + "&o=" + notes.Id,
                () => page.DialogMaster.Body.Attributes["dialog-data"] ?? ErrorShown());
        }

        /// <summary>What the page answered instead of its dialog (its error as JSON).</summary>
        private static string ErrorShown()
        {
            HttpContext.Current.Response.Flush();
            var worker = (CapturingWorkerRequest)((IServiceProvider)HttpContext.Current).GetService(typeof(HttpWorkerRequest));
            return Encoding.UTF8.GetString(worker.Body.ToArray());
        }

        /// <summary>The page with the dialog master page its markup names.</summary>
        private sealed class ImportDialogMarkup : Obnevio.WebAccess.Dialogs.ImportDialog
        {
            public ImportDialogMarkup()
            {
                DialogMaster = new DialogDomain.DialogMasterMarkup();
                typeof(Page).GetField("masterPageFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, "~/Dialogs/AngularMasterDialog.Master");
                typeof(Page).GetField("masterPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, DialogMaster);
            }

            public DialogDomain.DialogMasterMarkup DialogMaster { get; }
        }
    }
}
