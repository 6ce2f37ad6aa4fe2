/*
 * Shows the import error dialog. It runs the base load first and then sets the localized title
 * key; any exception is logged and rethrown.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for ImportErrorDialog.
    /// </summary>
    public class ImportErrorDialog : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "IMPORT_ERROR";
            }
            catch (Exception exception)
            {
                Common.Logger.LogImportantException(exception);
                throw;
            }
        }

        /// <summary>
        /// Typed view of the page's master; the cast throws if the master page is not an
        /// AngularMasterDialog.
        /// </summary>
        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
