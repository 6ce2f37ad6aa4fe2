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
            try
            {
                base.OnLoad(e);

                // This passes an already-resolved string as the title key; the master finds no
                // resource of that name and shows the text as it is.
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
