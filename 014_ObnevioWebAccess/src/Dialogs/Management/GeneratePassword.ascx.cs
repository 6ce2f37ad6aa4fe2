/*
 * Prepares the password-generation dialog on load. It resolves the repository named by the repo
 * request value and asks the user trustee helper for the repository's password policy. That policy
 * goes to the master page as DialogData under the GENERATE_PASSWORD title, and failures are logged
 * and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class GeneratePassword : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        /// <summary>
        /// Set in OnLoad from the repo request value and used only within that call.
        /// </summary>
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

                GeneratePassword.DialogData dialogData = new GeneratePassword.DialogData();

                Obnevio.WebAccess.Common.Management.ITrustee trustee = MetadataManagementHelper.GetUser(m_repo);

                // Only the policy is sent; the dialog receives no account data.
                dialogData.PasswordPolicy = trustee.GetPasswordPolicyInfo();

                Master.TitleKey = "GENERATE_PASSWORD";
                Master.DialogData = dialogData;
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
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
            public Obnevio.WebAccess.Common.Management.PasswordPolicyInfo PasswordPolicy;
        }
    }
}
