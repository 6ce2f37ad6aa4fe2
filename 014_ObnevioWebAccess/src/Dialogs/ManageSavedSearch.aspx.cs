/*
 * Lists the current user's saved searches for the repository named by "r". The list goes to the
 * dialog under the "savedSearches" key of a dictionary passed as Master.DialogData. The title and
 * data are set before base.OnLoad runs, and failures are logged and rethrown.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for ManageSavedSearch.
    /// </summary>
    public class ManageSavedSearch : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                var dialogData = new Dictionary<string, object>();

                string repoName = Request["r"];

                var repo = ConnectionManager.GetRepositoryHelper(this.Session, repoName);
                // The saved searches are fetched by request context and repository name, not
                // through the repository helper.
                var savedSearchItems = Obnevio.WebAccess.Common.Searching.SavedSearches.GetSavedSearches(this.Context, repoName);
                dialogData["savedSearches"] = savedSearchItems;

                Master.TitleKey = "MANAGE_SAVED_SEARCH_TITLE";
                Master.DialogData = dialogData;
                base.OnLoad(e);
            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
