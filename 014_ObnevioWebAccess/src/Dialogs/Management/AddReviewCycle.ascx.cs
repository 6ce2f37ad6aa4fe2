/*
 * Prepares the review-cycle dialog on load. After resolving the repository named in the request,
 * it either loads an existing cycle by its numeric id in edit mode or starts from an empty
 * WebCycle. That cycle is stored in DialogData on the master page with a matching title key, and
 * errors are logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AddReviewCycle : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        #endregion

        #region event handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                bool edit = StringUtil.GetBooleanValue(Request["edit"], false);
                int id = -1;
                // On a failed parse TryParse sets id to 0, not -1, so an absent or malformed id
                // still satisfies id > -1.
                int.TryParse(Request["id"], out id);

                Master.TitleKey = "MANAGEMENT_CREATE_REVIEW_CYCLE";

                AddReviewCycle.DialogData dialogData = new AddReviewCycle.DialogData();
                if (edit && id > -1)
                {
                    ICycle cycle = MetadataManagementHelper.GetCycle(m_repo);
                    dialogData.Cycle = cycle.GetCycleById(id);
                    // Replaces the create title set above only when an existing cycle was loaded.
                    Master.TitleKey = "MANAGEMENT_REVIEW_CYCLE";
                }
                else
                {
                    dialogData.Cycle = new WebCycle();
                }
                Master.DialogData = dialogData;
     
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }

        #endregion

        [Serializable]
        public class DialogData
        {
            public WebCycle Cycle;
        }

    }
}
