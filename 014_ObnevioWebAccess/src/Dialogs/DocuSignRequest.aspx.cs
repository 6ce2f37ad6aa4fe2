/*
 * Prepares the dialog for sending a signing request by resolving the repository named in the query
 * string. When that repository's server lists the signing feature, it fetches the signing data for
 * the repository. The data, or null when the feature is absent, is wrapped and handed to the
 * master dialog along with the title key. Exceptions are logged and rethrown.
 */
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
    /// sending a DocuSign request.
    /// </summary>
    public class DocuSignRequest : AngularDialog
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
                base.OnLoad(e);
                string repoName = Request["r"];

                WARepository repo = ConnectionManager.GetRepositoryHelper(Session, repoName);


                DocuSignData dsData = null;

                // Without the feature, dsData stays null and the dialog still opens, with an empty
                // payload.
                if (repo.Server.Features.Contains("DocuSign"))
                {
                    dsData = new DocuSignService().GetDocuSignData(repoName);
                }

                // The wrapper places the data under a fixed field name, dsData, in the dialog
                // payload.
                var data = new DialogData();
                data.dsData = dsData;
                Master.DialogData = data;
                Master.TitleKey = "CMD_DOCUSIGN";

            }
            catch (System.Exception exc)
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

        [Serializable]
        private class DialogData
        {
            public DocuSignData dsData;
        }

    }
}
