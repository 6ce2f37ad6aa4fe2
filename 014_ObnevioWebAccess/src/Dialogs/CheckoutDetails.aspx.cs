/*
 * Fills the check-out details dialog for a document or a shortcut's target: its name, full path,
 * who checked it out, when, the version comment, and whether the dialog is read-only. A persistent
 * lock is preferred as the source, and a plain checked-out state is the fallback. A document with
 * neither is always read-only. The result goes to the Angular master dialog with a title and help
 * link.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Controls91;

namespace Obnevio.WebAccess.Dialogs
{
    public class CheckoutDetails : AngularDialog
    {
        public string RepositoryName = null;
        public int DocID = -1;
        public bool IsReadOnly = false;
        
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request.QueryString["r"];
                DocID = int.Parse(Request.QueryString["i"]);
                // Only the exact strings "true" and "True" set read-only; values such as "TRUE" or
                // "1" do not.
                IsReadOnly = string.Equals(Request.QueryString["ro"], "true") || string.Equals(Request.QueryString["ro"], "True");

                WARepository repository = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(RepositoryName, false);

                EntryInfo entry = Entry.GetEntryInfo(DocID, repository.Session);
                DocumentInfo docInfo = null;
                if (entry.EntryType == EntryType.Document)
                {
                    docInfo = (DocumentInfo)entry;
                }
                else if (entry.EntryType == EntryType.Shortcut)
                {
                    docInfo = (DocumentInfo)Entry.GetShortcutTarget(DocID, repository.Session);
                }

                DialogParams parms = new DialogParams();
                var lockParams = docInfo.PersistentLock;
                parms.documentName = docInfo.Name;
                string parentPath = docInfo.GetParentFolder().Path;
                // A separator is added only when missing. A parent "\Invoices" with name "Q1"
                // gives "\Invoices\Q1", and a root "\" gives "\Q1".
                if (!parentPath.EndsWith("\\"))
                    parentPath += "\\";
                parms.path = parentPath + docInfo.Name;
                // The lock's data wins over the check-out fields. The date is filled only from the
                // lock, so it stays null on the checked-out path.
                if(lockParams != null)
                {
                    parms.checkoutDate = DateTimeUtil.GetString(lockParams.CreationTimestamp, null, repository.SessionAdapter.GetSessionLocale());
                    parms.checkoutOwner = AccountNameCache.Lookup(lockParams.Owner, repository);
                    parms.versionComment = lockParams.Comment;
                    // The dialog is editable only when the current user owns the lock and the
                    // request did not ask for read-only; anyone else sees the details read-only.
                    parms.readOnly = !repository.SessionAdapter.UserIdentity.Equals(lockParams.Owner) || IsReadOnly;
                }
                else if (docInfo.IsCheckedOut)
                {
                    parms.checkoutOwner = AccountNameCache.Lookup(docInfo.CheckedOutBy, repository);
                    parms.versionComment = docInfo.Comment;
                    parms.readOnly = !repository.SessionAdapter.UserIdentity.Equals(docInfo.CheckedOutBy) || IsReadOnly;
                }
                else
                {
                    // With no lock and no check-out, the owner, date and comment stay null and the
                    // dialog is read-only.
                    parms.readOnly = true;
                }
                Master.DialogData = parms;
                
                Master.TitleKey = "CHECK_OUT_DETAILS_TITLE";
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

        /// <summary>
        /// Serializable shape given to Master.DialogData; any string left unset stays null.
        /// </summary>
        [Serializable]
        private class DialogParams
        {
            public string documentName { get; set; }
            public string path { get; set; }
            public string checkoutOwner { get; set; }
            public string checkoutDate { get; set; }
            public string versionComment { get; set; }
            public bool readOnly { get; set; }
        }
    }
}
