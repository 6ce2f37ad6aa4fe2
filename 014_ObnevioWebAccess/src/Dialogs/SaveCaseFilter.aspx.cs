/*
 * Fills a save-case-filter dialog on page load. It reads the repository id "r" and the task type
 * "ct" from the request, looks up the saved filter names for that session and repository, and
 * passes them with a title key to the master dialog before the base load runs.
 */
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class SaveCaseFilter : AngularDialog
    {
        #region Properties

        public AngularMasterDialog Master
        {
            // The cast throws if the page's master is not an AngularMasterDialog.
            get { return (AngularMasterDialog)base.Master; }
        }

        #endregion

        #region Private Methods

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Dictionary<string, object> dataDictionary = new Dictionary<string, object>();

                string repoId = Request["r"];
                string taskType = Request["ct"];

                List<string> savedFilterNames = CaseManagementHelper.GetAvailableCaseFilterNames(ConnectionManager.GetSettingsHelper(Common.Util.WebAccessSession.GetSessionObject(Page.Session), repoId), taskType);

                // A null result is replaced by an empty collection, so "savedFilters" is always
                // set.
                if (savedFilterNames != null)
                {
                    dataDictionary["savedFilters"] = savedFilterNames.ToArray();
                }
                else
                {
                    dataDictionary["savedFilters"] = new List<string>();
                }

                Master.TitleKey = "SAVE_CASE_FILTER";
                Master.DialogData = dataDictionary;

                // Runs after the master data is set, so Load event handlers already see it.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // The bare throw keeps the original stack trace after logging.
                throw;
            }
        }
        #endregion
    }
}
