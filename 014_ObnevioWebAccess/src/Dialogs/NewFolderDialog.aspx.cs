/*
 * Suggests a name for a new folder. It reads the repository name and parent id from the query
 * string, asks the parent folder for a child name based on the localized default, and passes that
 * name to the Angular master page.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public class NewFolderDialog : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string repoName = Request.QueryString["repo"];
            string parentIdStr = Request.QueryString["parentId"];
            Master.TitleKey = "NEW_FOLDER";
            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);
                FolderInfo parentFolder = Folder.GetFolderInfo(Convert.ToInt32(parentIdStr), repo.Session);
                string newFolderName = StringTable.GetString("NEW_FOLDER");
                string folderNameSuggestion = parentFolder.GetNameSuggestionForChild(newFolderName);
                Master.DialogData = new DialogData
                {
                    suggestion = folderNameSuggestion,
                };
            }
            catch (Exception ex)
            {
                // Failures are logged but not rethrown, so the dialog still loads with its title
                // and no name suggestion.
                Logger.LogImportantException(ex);
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        private class DialogData
        {
            public string suggestion { get; set; }
        }
    }
}
