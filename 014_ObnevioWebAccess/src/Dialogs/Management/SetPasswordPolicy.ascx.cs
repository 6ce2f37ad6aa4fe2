/*
 * Prepares the password-policy dialog on load. It formats two public labels from the
 * MANAGEMENT_LEAST_LENGTH_FORMATTER string, resolves the repository from the request and reads the
 * current password policy through the user trustee helper. The policy goes to the master page as
 * DialogData with the policy title, and errors are logged and rethrown.
 */
using System;
using System.Text;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class SetPasswordPolicy : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        /// <summary>
        /// Formatted label strings exposed publicly; both hold HTML bold markup around the inserted
        /// number.
        /// </summary>
        public string ModerateLeastLength { get; set; }
        public string HighLeastLength { get; set; }
        #endregion

        #region event handlers
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                // The formatter's first placeholder receives the literal markup <b>5</b>, and the
                // next line does the same with <b>6</b>.
                this.ModerateLeastLength = string.Format(StringTable.GetString("MANAGEMENT_LEAST_LENGTH_FORMATTER"), "<b>5</b>");
                this.HighLeastLength = string.Format(StringTable.GetString("MANAGEMENT_LEAST_LENGTH_FORMATTER"), "<b>6</b>");

                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                SetPasswordPolicy.DialogData dialogData = new SetPasswordPolicy.DialogData();

                Obnevio.WebAccess.Common.Management.ITrustee trustee = MetadataManagementHelper.GetUser(m_repo);

                // Same policy call as in the password-generation dialog.
                dialogData.PasswordPolicy = trustee.GetPasswordPolicyInfo();

                Master.TitleKey = "MANAGEMENT_PASSWORD_POLICY";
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
            public Obnevio.WebAccess.Common.Management.PasswordPolicyInfo PasswordPolicy;
        }
    }
}
