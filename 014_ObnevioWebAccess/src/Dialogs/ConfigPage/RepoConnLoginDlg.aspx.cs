/*
 * Sets this dialog's title resource key on the master page and then runs the base page load,
 * logging and rethrowing any failure.
 */
using System;

namespace Obnevio.WebAccess.Dialogs.ConfigPage
{
    public partial class RepoConnLoginDlg : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get
            {
                // Throws InvalidCastException if the master page is some other type.
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = "DISCOVEREWS";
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
