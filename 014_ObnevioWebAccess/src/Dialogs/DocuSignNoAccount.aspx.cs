using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using WebAccessServices.HttpHandlers;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// the DocuSign command when no account is available.
    /// </summary>
    public class DocuSignNoAccount : AngularDialog
    {
        #region Private Members
        private string m_repository { get; set; }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Base load runs first here. Only the title is set, and the "r" value is read but
                // not used.
                base.OnLoad(e);
                string repoName = Request["r"];
                Master.TitleKey = "CMD_DOCUSIGN";
            }
            catch (System.Exception exc)
            {
                // Logged, then rethrown to the page's error handling.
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
