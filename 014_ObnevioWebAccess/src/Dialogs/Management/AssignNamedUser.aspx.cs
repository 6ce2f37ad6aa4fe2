/*
 * Prepares the dialog for assigning named users from a directory group. The group SID comes from
 * the id query value, and the repository's Windows trustee handler lists the group's named users.
 * The group's name, ID and type are copied into a WebTypeTrustee. Both go to the master page as
 * DialogData.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using System;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class AssignNamedUser : AngularDialog
    {
        [Serializable]
        public class DialogData
        {
            public GroupMembers GroupMembers;
            public WebTypeTrustee Group;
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
                string groupSid = (string)Request["id"];
                Master.TitleKey = "MANAGEMENT_DIRECTORY_NAMED_USER_TITLE";
                DialogData validUser = new DialogData();

                // The as-cast yields null when the handler is not a TrusteeHandlerWindowsBase.
                TrusteeHandlerWindowsBase trusteeHandler = MetadataManagementHelper.GetWindowsUser(m_repo) as TrusteeHandlerWindowsBase;

                // Checked before the named-user query, so the listing runs only after this check
                // returns without throwing.
                Common.ConnectionManager.CheckSystemManagerConnected(this.Context, m_repo);

                validUser.GroupMembers = trusteeHandler.GetNamedUserListForWindowsLDAP(groupSid);

                WebTrustee tempGroup = MetadataManagementHelper.GetGroup(m_repo).GetGeneralInfo(groupSid);
                // The trustee's ID is stored as Sid.
                validUser.Group = new WebTypeTrustee
                {
                    Name = tempGroup.Name,
                    Sid = tempGroup.ID,
                    Type = tempGroup.Type,
                };              

                Master.DialogData = validUser;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
