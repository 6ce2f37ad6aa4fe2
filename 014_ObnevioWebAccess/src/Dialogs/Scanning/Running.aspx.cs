/*
 * Sets the scanning-in-progress dialog's title key after the base load and attaches no dialog
 * data.
 */
using Obnevio.WebAccess.Common;
using System;

namespace Obnevio.WebAccess.Dialogs.Scanning
{
    public partial class Running : AngularDialog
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
                base.OnLoad(e);
                Master.TitleKey = "SCANNING_RUNNING_TITLE";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // Rethrown after logging so the request still fails with the original stack trace.
                throw;
            }
        }

    }
}
