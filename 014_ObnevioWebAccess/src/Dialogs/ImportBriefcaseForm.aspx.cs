using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// matching briefcase templates to existing templates
    /// </summary>
    public class ImportBriefcaseTemplateMatchingDialog : AngularDialog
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
                // A resolved string is passed as the title key, not a raw key.
                Master.TitleKey = StringTable.GetString("SELECT_TEMPLATE_TITLE");

                                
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

        /// <summary>
        /// This type has no members. It shares its name with the nested type in
        /// ImportBriefcaseAddTemplateDialog, but they are distinct types.
        /// </summary>
        public class ImportBriefcaseTemplateMatchingDialogParams {
        }
    }
}
