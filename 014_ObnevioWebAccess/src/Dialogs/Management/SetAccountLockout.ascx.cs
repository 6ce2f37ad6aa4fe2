/*
 * Prepares the account-lockout dialog on load. It resolves the repository named by the repo
 * request value and reads the current lockout settings through the user trustee helper. Those
 * settings go to the master page as DialogData with the lockout title, and any exception is logged
 * and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class SetAccountLockout : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        /// <summary>
        /// Assigned in OnLoad before any trustee helper is created from it.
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

                SetAccountLockout.DialogData dialogData = new SetAccountLockout.DialogData();

                Obnevio.WebAccess.Common.Management.ITrustee trustee = MetadataManagementHelper.GetUser(m_repo);

                // Only the lockout info is sent; no individual account is looked up.
                dialogData.AccountLockout = trustee.GetAccountLockoutInfo();

                Master.TitleKey = "MANAGEMENT_ACCOUNT_LOCKOUT";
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
            public Obnevio.WebAccess.Common.Management.AccountLockoutInfo AccountLockout;
        }
    }
}
