using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for adding a template
    /// </summary>
    public class ImportBriefcaseAddTemplateDialog : AngularDialog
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
                // A non-empty templateName means an existing template is being renamed. Otherwise
                // a new template is being added.
                if (!String.IsNullOrEmpty(Request.QueryString["templateName"]))
                {
                    Master.TitleKey = "RENAME";
                }
                else
                {
                    Master.TitleKey = "ADD_AS_NEW_TEMPLATE";
                }

                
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
        /// This type has no members.
        /// </summary>
        public class ImportBriefcaseTemplateMatchingDialogParams
        {
        }
    }
}
