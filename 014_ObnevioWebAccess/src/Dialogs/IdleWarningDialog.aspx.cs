using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// warning that the idle time was exceeded.
    /// </summary>
    public class IdleWarningDialog : AngularDialog
    {
        protected LocalizedButton OkButton;

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                
                // The title and button label are set before base.OnLoad, so the base load sees the
                // new values.
                Master.TitleKey = "IDLE_TIME_EXCEEDED";

                // The OK button is relabelled so that pressing it keeps the session alive.
                OkButton.LabelKey = "STAY_SIGNED_IN";
                base.OnLoad(e);
            }
            catch (Exception exc)
            {
                Logger.LogImportantException(exc);

                throw;
            }
        }
        #endregion

        #region Private Properties
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
        #endregion
    }
}
