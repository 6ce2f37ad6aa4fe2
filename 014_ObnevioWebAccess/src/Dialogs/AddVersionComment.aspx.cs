/*
 * Loads the current version comment of one document, identified by repository "r" and entry id
 * "i", and hands it to the version comment dialog along with the title and help link.
 */
using System;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class AddVersionComment : AngularDialog
    {
        public string RepositoryName;
        public int DocID;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request.QueryString["r"];
                // int.Parse throws when "i" is missing or not numeric; the exception is logged and
                // rethrown below.
                DocID = int.Parse(Request.QueryString["i"]);

                WARepository repo = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(RepositoryName, false);
                EntryInfo entry = Entry.GetEntryInfo(DocID, repo.Session);
                DocumentInfo doc = null;
                if (entry.EntryType == EntryType.Document)
                {
                    doc = (DocumentInfo)entry;
                }
                else if (entry.EntryType == EntryType.Shortcut)
                {
                    // For a shortcut, the comment comes from its target document.
                    doc = (DocumentInfo)Entry.GetShortcutTarget(DocID, repo.Session);
                }

                AddVersionCommentParams addVersionComment = new AddVersionCommentParams();
                addVersionComment.VersionComment = doc.Comment;

                Master.TitleKey = "VERSION_COMMENT_TITLE";
                Master.DialogData = addVersionComment;
                // The help button opens the check in/check out topic.
                Master.HelpFile = WAConfigHelper.GetHelpUrl("#Check%20In%20Check%20Out.htm");
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }

        public class AddVersionCommentParams
        {
            /// <summary>
            /// Serialized as the VersionComment key of the dialog data.
            /// </summary>
            public string VersionComment;
        }
    }
}
