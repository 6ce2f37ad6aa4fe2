/*
 * Prefills the version comment dialog with a document's existing comment. After titling the dialog
 * from an optional "title" key, it opens the document read-only. It sends the checkout comment
 * when the current user holds a versioned checkout, or otherwise the persistent lock's comment
 * when a lock exists.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Web;

namespace Obnevio.WebAccess.Dialogs
{
    public class VersionComment : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                int docId = int.Parse(Request["i"]);
                string repoName = Request["r"];
                Master.TitleKey = string.IsNullOrEmpty(Request["title"]) ? "VERSION_COMMENT_TITLE" : Request["title"];
                WARepository repoSession = ConnectionManager.GetRepositoryHelper(HttpContext.Current.Session, repoName);
                DocumentInfo doc = (DocumentInfo)repoSession.OpenEntries.OpenEntry(docId, OpenOption.ReadOnly);
                // A checkout held by another user falls through to the lock check; if neither case
                // applies, no dialog data is set.
                if (doc.IsUnderVersionControl && doc.IsCheckedOut && doc.CheckedOutBy == repoSession.SessionAdapter.UserIdentity)
                {
                    Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object>();
                    data["comment"] = doc.Comment;
                    Master.DialogData = data;
                }
                else if (doc.IsPersistentlyLocked)
                {
                    Dictionary<string, object> data = new System.Collections.Generic.Dictionary<string, object>();
                    data["comment"] = doc.PersistentLock.Comment;
                    Master.DialogData = data;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
