/*
 * Prepares the add-or-edit retention schedule dialog. The repository named by the repo query value
 * supplies a retention schedule handler. The schedule it returns for the requested id, or for -1
 * when not editing, becomes the DialogData.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class AddRetSchedule : AngularDialog
    {
        [Serializable]
        public class DialogData
        {
            public WebRetSchedule RetSchedule;
        }
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);
                bool isEdit = Common.StringUtil.GetBooleanValue(Request["edit"], false);
                int retId = Common.StringUtil.GetIntValue(Request["id"], -1);
                Master.TitleKey = "MANAGEMENT_ADD_RETENTION_SCHEDULE";
                DialogData retData = new DialogData();

                // Fetched once, before the branch, because both the edit and the new case read
                // through it.
                IRetSchedule repositoryRetHandler = MetadataManagementHelper.GetRetSchedule(m_repo);
                // An id that yields GetIntValue's -1 default sends even edit=true down the
                // new-schedule branch with the add title.
                if (isEdit && retId != -1)
                {                    
                    retData.RetSchedule = repositoryRetHandler.GetRetScheduleById(retId);
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    // A new schedule is whatever GetRetScheduleById returns for -1.
                    retData.RetSchedule = repositoryRetHandler.GetRetScheduleById(-1);
                }

                Master.DialogData = retData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
