using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Contracts.WebAccess;
using Newtonsoft.Json.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Dialogs;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Dialogs;
using WebAccessServices.HttpHandlers;
using Xunit;
using FieldInfo = Obnevio.RepositoryAccess.FieldInfo;

namespace Obnevio.Tests.Columns
{
    /// <summary>
    /// The column selector dialog (Dialogs/ColumnSelector.aspx) and the layout it saves, in a
    /// browser session that begins behind the licence check.
    /// </summary>
    [Collection("Web app session")]
    public class ColumnSelectorTests
    {
        private static WebAccessSite<ColumnsDomain> Site()
        {
            var site = new WebAccessSite<ColumnsDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<ColumnsDomain>.Repository, "admin", WebAccessSite<ColumnsDomain>.Password);
            site.Site.Seed(site.Install);
            return site;
        }

        [Fact]
        public void TheSelectorListsSystemColumnsTemplateFieldsAndTheFoldersLayout()
        {
            using (var site = Site())
            {
                Assert.Equal("COLUMN_PICKER_TITLE | groups SYSTEM_COLUMN_GROUP_NAME(T, I, L+), Invoice(F\"Amount\"+, F\"Customer\") | fields F\"Amount\"+, F\"Customer\" | selected L+, T, E, P, E",
                    site.Site.Selector("browse"));
            }
        }

        [Fact]
        public void ASavedLayoutIsWhatTheFolderListingShowsAndTheSelectorSelects()
        {
            using (var site = Site())
            {
                Assert.Equal("columns Id, FIELDID_1", site.Site.SaveLayout("I", "F\"Amount\""));
                Assert.EndsWith("| selected I, F\"Amount\"+", site.Site.Selector("browse"));
            }
        }
    }

    /// <summary>
    /// A repository with the template Invoice (Amount, Customer) and the folder Projects; the
    /// selector page run as the web server runs it, and the column and listing services called as
    /// a request of the session calls them.
    /// </summary>
    public sealed class ColumnsDomain : WebAccessDomain
    {
        private const string Repo = WebAccessSite<ColumnsDomain>.Repository;
        private string m_install;
        private int m_folder;

        public void Seed(string installPath)
        {
            m_install = installPath;
            MetadataSerializer.MetadataCacheDir = Path.Combine(installPath, "cache");
            Session session = (Session)Repository(Repo).Session;
            FieldInfo amount = Field.Create(new FieldInfo { Name = "Amount", FieldType = FieldType.Number }, false, session);
            FieldInfo customer = Field.Create(new FieldInfo { Name = "Customer", FieldType = FieldType.String, Length = 40 }, false, session);
            Obnevio.RepositoryAccess.TemplateInfo invoice = new Obnevio.RepositoryAccess.TemplateInfo { Name = "Invoice" };
            invoice.AddField(amount);
            invoice.AddField(customer);
            Template.Create(invoice, false, session);
            FolderInfo projects = new FolderInfo(session);
            projects.Create(Folder.GetFolderInfo(1, session), "Projects", EntryNameOption.None);
            m_folder = projects.Id;
        }

        /// <summary>
        /// Dialogs/ColumnSelector.aspx?r=Repo&amp;view=&amp;folderId=: its title, then the codes of
        /// its groups' columns (the system group's first three), of every field and of the selected
        /// columns, "+" marking the aggregatable ones.
        /// </summary>
        public string Selector(string view)
        {
            var page = new ColumnSelectorMarkup();
            BeginRequest(m_install);
            HttpContext context = new HttpContext(new CapturingWorkerRequest("/Dialogs/ColumnSelector.aspx", "r=" + Repo + "&view=" + view + "&folderId=" + m_folder));
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                ((IHttpHandler)page).ProcessRequest(context);
                JObject data = JObject.Parse(page.Master.Body.Attributes["dialog-data"]);
                return page.Master.TitleKey + " | groups " + string.Join(", ", data["groups"].Select(g => g["Name"] + "(" + Codes(g["fields"], g["Name"].ToString() == "SYSTEM_COLUMN_GROUP_NAME") + ")"))
                    + " | fields " + Codes(data["allFields"], false) + " | selected " + Codes(data["selectedFields"], false);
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

        /// <summary>Saves the folder's layout as the selector's OK does (ColumnListingService.UpdateFolderDisplay), then lists the folder (ListingsService.GetFolderListing).</summary>
        public string SaveLayout(params string[] codes)
        {
            BeginRequest(m_install);
            try
            {
                new ColumnListingService().UpdateFolderDisplay(Repo, m_folder, null, codes.Select(c => new SelectedColumn { Code = c, Width = 100 }).ToArray());
                EntryListingDatum2 listing = new ListingsService().GetFolderListing(Repo, m_folder, 1, 10, 0, null, null, null);
                return "columns " + string.Join(", ", listing.columns.Select(c => c.name));
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>The columns' codes, "+" marking the aggregatable ones; of the system columns only the name, last modified and type columns (I, L, T).</summary>
        private static string Codes(JToken columns, bool system)
        {
            return string.Join(", ", columns.Select(c => (string)c["Code"] + ((bool)c["IsAggregatable"] ? "+" : ""))
                .Where(c => !system || c == "I" || c == "L+" || c == "T"));
        }

        /// <summary>The page with the dialog master page its markup names.</summary>
        private sealed class ColumnSelectorMarkup : ColumnSelector
        {
            public ColumnSelectorMarkup()
            {
                Master = new DialogDomain.DialogMasterMarkup();
                typeof(Page).GetField("masterPageFile", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, "~/Dialogs/AngularMasterDialog.Master");
                typeof(Page).GetField("masterPage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, Master);
            }

            public new DialogDomain.DialogMasterMarkup Master { get; }
        }
    }
}
