/*
 * Sets up an error dialog page from its query string. The title key comes from "t", and the
 * repository name from "r" is HTML-encoded and exposed through the Repository property. The OK
 * button label and the help page are set before the base load runs, and any failure is logged and
 * then rethrown.
 */
using System;
using System.Web.UI.WebControls;
using System.Resources;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
	public class ErrorDialog : AngularDialog
	{
        #region Protected Form Fields

        protected Obnevio.WebAccess.Common.UtilControls.LocalizedButton OkButton;

        #endregion

        #region Public properties

        public string Repository
        {
            get
            {
                return m_repository;
            }
        }

        #endregion

        #region Event Handlers

        protected override void OnLoad( EventArgs e )
		{
			try
			{
                this.Master.TitleKey = Request.QueryString["t"];
				// The value is encoded once here, so Repository returns encoded text. It returns
				// an empty string until OnLoad has run.
				m_repository = this.Server.HtmlEncode(Request.QueryString["r"]);
                OkButton.LabelKey = "OK"; //"OK";
                this.Master.HelpFile = WAConfigHelper.GetHelpUrl(WAConfigHelper.HelpPage.ERROR_DLG);
                
				base.OnLoad( e );
			}
			catch ( Exception ex )
			{
				Logger.LogImportantException( ex );
				throw;
			}
		}

		#endregion

		#region Properties

		public AngularMasterDialog Master
		{
			get { return ( AngularMasterDialog )base.Master; }
		}

		#endregion

		#region MemberVariables

        private String m_repository = String.Empty;

        #endregion
	}
}
