/*
 * Shows the report-type chooser. It runs the base load and then sets the localized title; failures
 * are logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Select report type dialog.
    /// </summary>
    public class SelectReportType : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "SELECT_REPORT_TYPE_TITLE";
            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
