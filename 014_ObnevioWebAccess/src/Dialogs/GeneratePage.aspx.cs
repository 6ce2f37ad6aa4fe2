using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// This page is used to generate the pages if the user checked in document while
    /// generating pages enabled
    /// </summary>
    public partial class GeneratePage : AngularDialog
    {
        private string m_repositoryName;

        /// <summary>
        /// Gets or sets the name of the repository to run this report on.
        /// </summary>
        /// <value>The name of the repository.</value>
        public string RepositoryName
        {
            get { return m_repositoryName; }
            set { m_repositoryName = value; }
        }

        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // base.OnLoad runs first, before the repository name is read.
                base.OnLoad(e);
                JavaScriptSerializer oJSSerializer = new JavaScriptSerializer();
                // The repository name is taken from "r" as given. Nothing here checks that it
                // names a connected repository.
                this.RepositoryName = Request.QueryString["r"];

                // The title key is fixed. HideHeader is set to false explicitly, so the header is
                // shown for this dialog.
                Master.TitleKey = "GENERATE_PAGES_TITLE";
                Master.HideHeader = false;
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
