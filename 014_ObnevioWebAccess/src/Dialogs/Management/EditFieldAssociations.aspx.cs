/*
 * Loads the field properties for the template named by the template query value from the
 * repository's option handler. They go to the master page as DialogData under the properties title
 * key.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class EditFieldAssociations : AngularDialog
    {
        [Serializable]
        public class DialogData
        {
            /// <summary>
            /// Array as returned by GetFieldsProperty for that template.
            /// </summary>
            public WebProperty[] Properties;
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
                // The repository is looked up by the repo query value in the session's connection
                // manager.
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);
                // Passed to GetFieldsProperty exactly as read from the query string.
                string strTemplate = Request["template"];

                Master.TitleKey = "MANAGEMENT_PROPERTIES";

                DialogData properties = new DialogData();

                IRepositoryOption repositoryOption = MetadataManagementHelper.GetRepositoryOption(m_repo);
                properties.Properties = repositoryOption.GetFieldsProperty(strTemplate);

                Master.DialogData = properties;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
