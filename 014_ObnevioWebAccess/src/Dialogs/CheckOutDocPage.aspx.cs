/*
 * Sets up the check-out dialog for one document named by repository ("r") and id ("i"), following
 * a shortcut to its target. It chooses which of two text blocks to show. Electronic documents get
 * the check-out instructions; other documents hide them, and also hide the editing prompt when the
 * "he" request value is true. It also sets the title and help link, and logs and rethrows any
 * failure.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public class CheckOutDocPage : SingleEntryDialogPage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl IconAndName;
        protected System.Web.UI.HtmlControls.HtmlGenericControl EditingPrompt;
        protected System.Web.UI.HtmlControls.HtmlGenericControl CheckoutInstructions;
        
        protected string RepositoryName = "";
        protected int DocumentID = -1;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                RepositoryName = Request.QueryString["r"];
                DocumentID = int.Parse(Request.QueryString["i"]);

                WARepository repo = ConnectionManager.GetRepositoryHelper(Common.Util.WebAccessSession.GetSessionObject(this.Page.Session), RepositoryName);
                EntryInfo entryInfo = Entry.GetEntryInfo(DocumentID, repo.Session);
                // IconContainer is assigned before base.OnLoad is called, and that call comes only
                // after the entry has been resolved.
                IconContainer = this.IconAndName;

                if (entryInfo.EntryType == EntryType.Shortcut)
                {
                    entryInfo = Entry.GetShortcutTarget(DocumentID, repo.Session);
                }

                // The cast throws InvalidCastException if the id, or the shortcut's target, is not
                // a document; the catch logs and rethrows it.
                DocumentInfo doc = (DocumentInfo)entryInfo;
                base.OnLoad(e);
                if (doc.IsElectronicDocument)
                {
                    CheckoutInstructions.Visible = true;
                    EditingPrompt.Visible = false;
                }
                else
                {
                    CheckoutInstructions.Visible = false;
                    // The "he" value is parsed with false as the fallback, so a missing value
                    // leaves the editing prompt's visibility unchanged.
                    if (StringUtil.GetBooleanValue(Request.QueryString["he"], false))
                    {
                        EditingPrompt.Visible = false;
                    }
                }
                Master.TitleKey = "CHECK_OUT_DOC_PAGE_TITLE";
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Check%20In%20Check%20Out.htm");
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
    }
}
