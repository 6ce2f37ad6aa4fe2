/*
 * Prepares the restore-page dialog. It picks the single or multi-page title from the count "l".
 * For a single page with a positive id, it loads that document's page count as a string. Errors
 * are logged and turned into dialog data instead of being rethrown, and the dialog data always
 * reaches the Angular master page.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Dialogs
{
    public class RBRestorePage : AngularDialog
    {
        /// <summary>
        /// Repository error code for which the dialog is flagged to fetch an extra message instead
        /// of showing the exception text.
        /// </summary>
        private const int TimeZoneErrorCode = 9001;

        public string RepositoryName
        {
            get { return m_RepositoryName; }
            set { m_RepositoryName = value; }
        }
        private string m_RepositoryName;

        public string PageCount => m_pageCount;
        /// <summary>
        /// Starts empty, so the multi-page case and a missing or invalid id leave the page count
        /// empty.
        /// </summary>
        private string m_pageCount = "";

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DialogData dialogData = new DialogData();
            try
            {
                RepositoryName = Request.QueryString["r"];
                if (int.Parse(Request.QueryString["l"]) > 1)
                {
                    Master.TitleKey = "RB_RESTORE_PAGE_MULTI_TITLE";
                }
                else
                {
                    Master.TitleKey = "RB_RESTORE_PAGE_TITLE";
                    int docId = 0;
                    // TryParse leaves docId at 0 on failure, so a missing or non-numeric id skips
                    // the document lookup.
                    if (int.TryParse(Request.QueryString["id"], out docId) && docId > 0)
                    {
                        WARepository repoSession = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);
                        DocumentInfo doc = Document.GetDocumentInfo(docId, repoSession.Session);
                        m_pageCount = "" + doc.PageCount;
                    }
                }
            }
            catch (ObnevioRepositoryException wae)
            {
                Logger.LogImportantException(wae);
                // For this code only the getAdditionalErrorMsg flag is set and errorMessage stays
                // null; any other repository error sends its message text.
                if (wae.ErrorCode == TimeZoneErrorCode)
                {
                    dialogData.getAdditionalErrorMsg = true;
                }
                else
                {
                    dialogData.errorMessage = wae.Message;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                dialogData.errorMessage = ex.Message;
            }

            Master.DialogData = dialogData;
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        public class DialogData
        {
            public string errorMessage { get; set; }
            public bool getAdditionalErrorMsg { get; set; }
        }
    }
}
