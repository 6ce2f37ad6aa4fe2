using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for
    /// freezing or unfreezing documents.
    /// </summary>
    public class FreezeUnfreeze : AngularDialog
    {

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Any action other than "freeze" gives the unfreeze title. A missing "action"
                // throws a NullReferenceException, which is logged and rethrown.
                Master.TitleKey = Request.QueryString["action"].Equals("freeze") ? "FREEZE" : "CONFIRM_UNFREEZE";                
                // Proceed with initialization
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
