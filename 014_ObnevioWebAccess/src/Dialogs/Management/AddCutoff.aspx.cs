/*
 * Builds the data for the add-or-edit cutoff dialog. It resolves the repository named in the repo
 * query value through the session's connection manager. For an edit with an id it loads that
 * cutoff; otherwise it takes the cutoff information from the same handler. The result goes to the
 * master page as DialogData.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class AddCutoff : AngularDialog
    {
        /// <summary>
        /// Serializable holder placed on the master page; Cutoff holds the cutoff chosen in OnLoad.
        /// </summary>
        [Serializable]
        public class DialogData
        {
            public WebCutoff Cutoff;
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
                int cutId = Common.StringUtil.GetIntValue(Request["id"], -1);
                Master.TitleKey = "MANAGEMENT_ADD_CUTOFF";
                DialogData dialogData = new DialogData();

                // Both conditions are needed: edit=true with an id that yields the -1 default
                // takes the new-cutoff branch and keeps the add title.
                if (isEdit && cutId != -1)
                {
                    ICutoff repositoryCutHandler = MetadataManagementHelper.GetCutoff(m_repo);
                    dialogData.Cutoff = repositoryCutHandler.GetCutoffById(cutId);
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    ICutoff repositoryCutHandler = MetadataManagementHelper.GetCutoff(m_repo);
                    dialogData.Cutoff = repositoryCutHandler.GetCutoffInformation();
                }

                Master.DialogData = dialogData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
