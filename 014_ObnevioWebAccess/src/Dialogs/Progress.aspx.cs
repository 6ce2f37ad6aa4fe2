/*
 * On load it takes the master dialog's title key from the t query value when one is present.
 * Otherwise the master's existing title key is left unchanged. Errors are logged and rethrown.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Obnevio.WebAccess.Common;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.UserSettings;
#region Imports

#endregion

namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// This is the Progress Dialog.
	/// </summary>
	public partial class Progress : AngularDialog
	{
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
		#region Event Handlers

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				// An empty t is treated the same as a missing one.
				if (!string.IsNullOrEmpty(Request.QueryString["t"])) {
					Master.TitleKey = Request.QueryString["t"];
				}
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
        #endregion

	}
}
