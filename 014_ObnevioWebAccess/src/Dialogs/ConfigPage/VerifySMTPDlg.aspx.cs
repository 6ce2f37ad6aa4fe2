/*
 * Sets the mail server test dialog's title key, then runs the base load.
 */
using System;

namespace Obnevio.WebAccess.Dialogs.ConfigPage
{
    public partial class VerifySMTPDlg : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get
            {
                // Exposes the master page typed as AngularMasterDialog so TitleKey can be set; a
                // master of another type makes the cast throw.
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "MAIL_SERVER_TEST_DIALOG_TITLE";
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
