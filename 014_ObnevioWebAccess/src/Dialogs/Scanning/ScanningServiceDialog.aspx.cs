/*
 * Runs only the base page load, logging and rethrowing any exception; it sets no title key and no
 * dialog data.
 */
using Obnevio.WebAccess.Common;
using System;

namespace Obnevio.WebAccess.Dialogs.Scanning
{
    public partial class ScanningServiceDialog : AngularDialog
    {
        [Serializable]
        private class DialogData
        {
        }

        public AngularMasterDialog Master
        {
            get
            {
                // The cast throws InvalidCastException if the master page is another type.
                return (AngularMasterDialog)base.Master;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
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
