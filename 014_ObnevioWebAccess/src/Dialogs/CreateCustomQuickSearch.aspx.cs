using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// creating a custom quick search filter.
    /// </summary>
    public class CreateCustomQuickSearch : AngularDialog
    {
        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The title key is set before base.OnLoad, so the base load already sees it.
            try
            {
                Master.TitleKey = "CREATE_CUSTOM_FILTER";
                base.OnLoad(e);
            }
            catch (Exception exc)
            {
                // Logged here, then rethrown so the page's normal error handling still runs.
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
