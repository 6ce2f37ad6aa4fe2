/*
 * On load it runs the base load, then sets the master dialog's title key to CREATE_NEW_TAG,
 * logging and rethrowing any failure.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
	public partial class NewTag : AngularDialog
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
                this.Master.TitleKey = "CREATE_NEW_TAG";
				return;
			}
			catch(Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
		#endregion        

	}
}
