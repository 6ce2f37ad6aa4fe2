/*
 * Loads the data for editing one freeze. The repository comes from the repo query value and the id
 * from the id query value. RecordsManagementService.GetFreezeDataForEditing returns the object
 * that becomes the master page's DialogData.
 */
using Obnevio.WebAccess.Common;
using WebAccessServices.HttpHandlers;
using System;
using static WebAccessServices.HttpHandlers.RecordsManagementService;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class EditFreeze : AngularDialog
    {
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

                // The -1 default reaches GetFreezeDataForEditing unchanged when id is absent; any
                // handling of it is up to that method.
                int id = StringUtil.GetIntValue(Request["id"], -1);

                Master.TitleKey = "MANAGEMENT_EDIT_FREEZE";
                FreezeDataForEditing freezeData = RecordsManagementService.GetFreezeDataForEditing(m_repo, id);
                Master.DialogData = freezeData;                
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
