using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for entering a briefcase password
    /// </summary>
    public class ImportBriefcasePasswordDialog : AngularDialog
    {        
        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            // base.OnLoad is never called in this override, so base page initialisation does not
            // run here.
            try
            {
                // This passes an already-resolved string as the title key, unlike the dialogs that
                // pass a raw key.
                Master.TitleKey = StringTable.GetString("INPUT_PASSWORD_TITLE");


                               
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
