/*
 * Sets the new-case dialog's title from the query string, then asks the parent folder for a
 * suggested child name and hands it to the client as dialog data. A failed lookup is logged and
 * swallowed, so the dialog still opens, just without a suggestion.
 */
using Obnevio.WebAccess.Common;
using System;
using static Obnevio.WebAccess.Resources.StringTable;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class NewCase : AngularDialog
    {
        private class DialogData
        {
            public string suggestion { get; set; }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set title
            string repositoryId = Request.QueryString["repo"];
            string parentId = Request.QueryString["parentId"];
            if (!string.IsNullOrEmpty(Request.QueryString["typeName"]) )//Browse Case Page - Add case from catalog
            {
                Master.TitleKey = GetString("NEW_CASE_TITLE_FORMATTER");
                Master.TitleArguments = Request.QueryString["typeName"];
            }else //Browse Case Page - New Case
            {
                Master.TitleKey = GetString("CMD_CREATE_CASE_INSTANCE");
            }
            try
            {
                WARepository repositoryHelper = Common.ConnectionManager.GetRepositoryHelper(WASession, repositoryId);
                // parentId must parse as an Int32: a missing id converts to 0, and non-numeric
                // text throws FormatException, which lands in the catch below.
                Obnevio.RepositoryAccess.FolderInfo folderInfo = Obnevio.RepositoryAccess.Folder.GetFolderInfo(Convert.ToInt32(parentId), repositoryHelper.Session);
                string titleKey = Master.TitleKey;
                // The suggestion is based on the resolved title text, not on a resource key.
                string suggestion = folderInfo.GetNameSuggestionForChild(titleKey);

                Master.DialogData = new DialogData {suggestion = suggestion };
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }
    }
}
