/*
 * Prepares the page picker used for printing or exporting a document's pages. It reads the
 * repository ("r"), document id ("i"), an optional version ("v") and a print flag, works out the
 * page count to offer, and points the watermark selector at the document. The title and help link
 * differ between printing and exporting, and base.OnLoad runs last. Failures are logged and
 * rethrown.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

using Obnevio.WebAccess.Controls91;

namespace Obnevio.WebAccess.Dialogs
{
    public class PagePickerPage : AngularDialog
    {
        protected WatermarkSelection Watermarks;
        
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                String repositoryName = Request["r"];
                int docId = Int32.Parse(Request["i"]);
                String versionNumStr = Request["v"];
                // A missing "v" gives null; any value that is present must be a number, or
                // Int32.Parse throws.
                int? versionNum = versionNumStr == null ? (int?)null : Int32.Parse(versionNumStr);
                bool isPrintRequest = StringUtil.GetBooleanValue(Request["print"], false);

                ConnectionManager connManager = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session);
                WARepository repo = connManager.GetRepositoryByName(repositoryName, false);
                DocumentInfo docInfo = (DocumentInfo)EntryHelper.GetRealEntry(Entry.GetEntryInfo(docId, repo.Session));

                int pageCount = 0;
                // A version's page count is used only when a version was requested and the
                // document is under version control; if the cache has no statistics, the count
                // stays 0. Otherwise the current page count is used, including when "v" was given
                // for an unversioned document.
                if (versionNum != null && docInfo.IsUnderVersionControl)
                {
                    DocumentStatistics versionStats = repo.VersionHistoryCache.GetVersionStatistics(docInfo, (int)versionNum);
                    if (versionStats != null) pageCount = versionStats.PageCount;
                }
                else
                {
                    pageCount = docInfo.PageCount;
                }

                DialogData parms = new DialogData
                {
                    pageCount = pageCount
                };
                Master.DialogData = parms;

                Watermarks.RepositoryName = repositoryName;
                // The watermark selector gets the id from the request, not the id of the entry
                // that GetRealEntry returned.
                Watermarks.EntryId = docId;
                
                if (isPrintRequest)
                {
                    Master.HelpFile = null;
                    // The document name fills the localized title pattern, and printing gets no
                    // help link.
                    Master.TitleKey = String.Format(StringTable.GetString("PAGE_PICKER_PAGE_PRINT_TITLE"), docInfo.Name);
                }
                else
                {
                    Master.HelpFile = WAConfigHelper.GetHelpUrl("#Exporting%20Text.htm");
                    Master.TitleKey = string.Format(StringTable.GetString("PAGE_PICKER_PAGE_EXPORT_TITLE"), docInfo.Name);
                }
                
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
        
        [Serializable]
        private class DialogData
        {
            public Int32 pageCount { get; set; }
            public String pageRange { get; set; }
        }
    }
}
