/*
 * On load, after the base load, passes the tk query value to the master dialog as its title key;
 * any error is logged and rethrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// Summary description for MoveCopyTo.
	/// </summary>
	public partial class MoveCopyTo : AngularDialog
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
                // There is no fallback value: a missing tk sets TitleKey to null.
                Master.TitleKey = Request.QueryString["tk"];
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
