/*
 * Prepares the add-user dialog. It builds a WebLfUser with preset defaults and collects the names
 * of the repository's groups. Both go to the master page as DialogData under the add-user title
 * key.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Resources;
using System;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public partial class AddRepositoryUser : AngularDialog
    {
        [Serializable]
        public class DialogData
        {
            public WebLfUser Account;
            /// <summary>
            /// Group names only, one per entry of the group handler's list, in that list's order.
            /// </summary>
            public string[] Groups;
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

                DialogData accountData = new DialogData();

                // Defaults for a new account: ObnevioUser type, password use and change allowed,
                // temporary password age limit 24, and named user status None.
                accountData.Account = new WebLfUser();
                accountData.Account.Type = WebTrusteeType.ObnevioUser;
                accountData.Account.CanUsePassword = true;
                accountData.Account.CanChangePassword = true;
                accountData.Account.TemporaryPasswordAgeLimit = 24;
                accountData.Account.NamedUserStatus = WebNamedUserStatus.None;

                ITrustee lfGroup = MetadataManagementHelper.GetLFGroup(m_repo);
                // If the handler's list is empty, Groups is an empty array rather than null.
                accountData.Groups = lfGroup.GetList().Select(group => group.Name).ToArray();

                Master.TitleKey = "MANAGEMENT_ADD_REPOSITORY_USER";

                Master.DialogData = accountData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
