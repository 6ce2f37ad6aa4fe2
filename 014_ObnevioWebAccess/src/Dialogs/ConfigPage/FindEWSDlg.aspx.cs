/*
 * Gives the autodiscover dialog its title: the title resource key is set on the master page, then
 * the base page load runs.
 */
using System;

namespace Obnevio.WebAccess.Dialogs.ConfigPage
{
    public partial class FindEWSDlg : AngularDialog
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
                Master.TitleKey = "EWS_AUTODISCOVER_DIALOG_TITLE";
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                // Logged, then rethrown unchanged so the page still fails.
                throw;
            }
        }
    }
}
