/*
 * Prepares the add-or-edit LDAP server profile dialog. It resolves the repository named by the
 * repo query value, then either loads the profile with the requested id through the repository's
 * server profile handler or creates a new WebServerProfile. The result becomes the master page's
 * DialogData.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class AddLdapServerProfile : AngularDialog
    {
        [Serializable]
        public class DialogData
        {
            public WebServerProfile ServerProfile;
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
                int strServerProfile = -1;
                // On a missing or unparsable id TryParse stores 0, not -1, so the edit test below
                // passes whenever edit is true.
                Int32.TryParse(Request["id"], out strServerProfile);
                Master.TitleKey = "MANAGEMENT_ADD_SERVER_PROFILE";
                DialogData dialogData = new DialogData();

                if (isEdit && strServerProfile > -1)
                {
                    IServerProfile repositoryServerProfile = MetadataManagementHelper.GetServerProfileHandler(m_repo);
                    dialogData.ServerProfile = repositoryServerProfile.GetServerProfilesInfo(strServerProfile);
                    // Editing replaces the add title with the shared properties title.
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    dialogData.ServerProfile = new WebServerProfile();
                    // New profiles start with the ActiveDirectory schema type preselected; no
                    // other field is set here.
                    dialogData.ServerProfile.SchemaType = WebLdapSchemaType.ActiveDirectory;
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
