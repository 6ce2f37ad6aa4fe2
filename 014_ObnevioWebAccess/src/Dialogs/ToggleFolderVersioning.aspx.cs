/*
 * Shows the confirmation for turning folder version tracking on or off. The "s" query value
 * chooses between the start and stop titles after the base load.
 */
using System;

using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for ToggleFolderVersioning.
    /// </summary>
    public class ToggleFolderVersioning : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                string repoName = Request.QueryString["r"];
                // A missing or unrecognized "s" value defaults to true, so the start-tracking
                // title is shown unless stop is requested.
                bool start = StringUtil.GetBooleanValue(Request.QueryString["s"], true);
                Master.TitleKey = start ? "START_TRACKING_VERSIONS_TITLE" : "STOP_TRACKING_VERSIONS_TITLE";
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
