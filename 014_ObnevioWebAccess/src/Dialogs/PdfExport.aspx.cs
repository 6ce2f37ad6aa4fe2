/*
 * Prepares the PDF export dialog for one document version. It resolves the requested entry to its
 * real document. It hides the document security panel when the user's settings export image PDF/A.
 * It then works out how many pages the export can cover and passes that count, with the "all"
 * range option, to the Angular master page.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Controls91;

namespace Obnevio.WebAccess.Dialogs
{
    public class PdfExport : AngularDialog
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ErrorMessage;
        protected System.Web.UI.HtmlControls.HtmlGenericControl MainForm;
        protected System.Web.UI.HtmlControls.HtmlGenericControl WatermarkPanel;
        protected WatermarkSelection WatermarksCtrl;
        protected Panel SelectPagesPanel;
        protected Panel DocumentSecurityPanel;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                string repoName = Request["RepositoryName"];
                // Convert.ToInt32 gives 0 for a missing value, so an absent Version reads as 0.
                int id = Convert.ToInt32(Request["DocumentId"]);
                int version = Convert.ToInt32(Request["Version"]);
                WARepository repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(repoName, false);
                DocumentInfo docInfo = (DocumentInfo)EntryHelper.GetRealEntry(Entry.GetEntryInfo(id, repo.Session));
                docInfo.GetTagWatermarks();
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
                DocumentSecurityPanel.Style[HtmlTextWriterStyle.Display] = userSettings.ExportImagePdfA ? "none" : "";

                // The version number is held in pageCount. A positive value on a versioned
                // document takes the page total from that version's statistics; 0, or an
                // unversioned document, uses the current page count.
                int pageCount = version;
                int pageCountTotal = 0;

                if (pageCount > 0 && docInfo.IsUnderVersionControl)
                {
                    // If no statistics come back for the version, the total stays 0.
                    DocumentStatistics docStat = repo.VersionHistoryCache.GetVersionStatistics(docInfo, pageCount);
                    if( docStat != null)
                        pageCountTotal = docStat.PageCount;
                }
                else
                    pageCountTotal = docInfo.PageCount;

                // pageRange is left unset here; only the count and the "all" option are sent.
                var dialogData = new DialogData
                {
                    pageCount = pageCountTotal,
                    pageRangeOption = "all"
                };
                Master.DialogData = dialogData;
                Master.TitleKey = "EXPORT_PDF";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        private class DialogData
        {
            public int pageCount { get; set; }
            public string pageRange { get; set; }
            public string pageRangeOption { get; set; }
        }
    }
}
