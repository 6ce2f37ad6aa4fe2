/*
 * Sets the account verification dialog's title key on the master page before the base load runs;
 * any exception is logged and rethrown with its original stack trace.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System;

namespace Obnevio.WebAccess.Dialogs.ConfigPage
{
    public partial class VerifyAccountDlg : AngularDialog
    {

        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Set before base.OnLoad, so the title key is already in place while the base load
                // runs.
                Master.TitleKey = "VERIFY_ACCOUNTS_DIALOG_TITLE";
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
