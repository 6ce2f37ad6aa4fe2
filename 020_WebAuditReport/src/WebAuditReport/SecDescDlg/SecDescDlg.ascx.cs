/*
 * Code-behind for a dialog user control; Page_Load is empty, and the child controls are declared
 * in the designer partial.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebAuditReport.SecDescDlg
{
	public partial class SecDescDlg : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{

		}

	}
}
