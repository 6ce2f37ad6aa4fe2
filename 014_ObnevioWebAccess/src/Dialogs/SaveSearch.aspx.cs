/*
 * Loads a repository's saved searches into the data of a Save Search dialog. Users without the
 * ManageSearch privilege see only the searches whose owner type is CURRENT_USER, while other users
 * get the full list that SavedSearches returns. The data and title are set before base.OnLoad
 * runs.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class SaveSearch10 : AngularDialog
    {
        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Dictionary<string, object> viewData = new Dictionary<string, object>();
                var repoName = Request["r"];
                var session = WebAccessSession.GetSessionObject(this.Page.Session);
                var repo = ConnectionManager.GetRepositoryHelper(Session, repoName);
                var searchItems = SavedSearches.GetSavedSearches(this.Context, repoName);

                if (!repo.SessionAdapter.HasAnyPrivileges(Privileges.ManageSearch))
                {
                    // The filter may leave an empty array, which is still passed on to the dialog.
                    searchItems = searchItems.Where(search => search.Type == ObjectOwnerType.CURRENT_USER).ToArray();
                }
                // The searches are stored under the key savedSearches in the dictionary that
                // becomes the master's dialog data.
                viewData["savedSearches"] = searchItems;

                /** set master page title **/
                Master.TitleKey = "SAVE_SEARCH_TITLE";
                Master.DialogData = viewData;


                base.OnLoad(e);
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }

        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
