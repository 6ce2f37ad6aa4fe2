/*
 * Prepares the dialog that asks where to insert a page into a document. It shows a message panel
 * by default, and switches to the page location picker only when the document opens. It then sends
 * the settings key for the confirm-insert prompt to the Angular master page.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Web.UI;

namespace Obnevio.WebAccess.Dialogs
{
    public class InsertPagePicker : AngularDialog
    {
        public int PageCount => m_pageCount;

        private int m_pageCount;

        protected System.Web.UI.HtmlControls.HtmlGenericControl MessageDiv;
        protected System.Web.UI.WebControls.Label MessageLbl;
        protected System.Web.UI.HtmlControls.HtmlGenericControl PageLocationPicker;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                MessageLbl.Text = StringTable.GetString("DEFAULT_MESSAGE");

                var repoName = Request.QueryString["r"];
                // int.Parse throws on a missing or non-numeric "d"; the catch logs it and
                // rethrows, so the dialog fails to load.
                var docId = int.Parse(Request.QueryString["d"]);
                var pageChangesHeader = Request.QueryString["t"];
                // The message is visible and the picker hidden by default; SetupPagePicker swaps
                // both only when the document opens.
                MessageDiv.Style.Add(HtmlTextWriterStyle.Display, "");
                PageLocationPicker.Style.Add(HtmlTextWriterStyle.Display, "none");
                m_pageCount = SetupPagePicker(repoName, docId);

                Master.DialogData = new DialogData
                {
                    settingsKey = "ConfirmInsertBeforePage"
                };
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Settings%20Prompts%20General.htm");
                // An empty or missing "t" falls back to the default title key; otherwise the
                // caller's value is used as the title key.
                Master.TitleKey = string.IsNullOrEmpty(pageChangesHeader) ? "INSERT_PAGE_PICKER_TITLE" : pageChangesHeader;

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the document read-only through the session's repository helper and returns its
        /// page count, or 0 when no document comes back. A result of 0 leaves the message panel
        /// showing and the picker hidden.
        /// </summary>
        private int SetupPagePicker(string repoName, int docId)
        {
            var repSession = ConnectionManager.GetRepositoryHelper(this.Page.Session, repoName);
            var doc = (DocumentInfo)repSession.OpenEntries.OpenEntry(docId, OpenOption.ReadOnly);
            if (doc != null)
            {
                MessageDiv.Style.Add(HtmlTextWriterStyle.Display, "none");
                PageLocationPicker.Style.Add(HtmlTextWriterStyle.Display, "");
                return doc.PageCount;
            }
            return 0;
        }

        public AngularMasterDialog Master => (AngularMasterDialog)base.Master;

        private class DialogData
        {
            public string settingsKey { get; set; }
        }
    }
}
