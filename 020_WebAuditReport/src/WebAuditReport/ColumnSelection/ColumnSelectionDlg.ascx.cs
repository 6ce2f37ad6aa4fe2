/*
 * Code-behind for the column selection dialog, whose page-load handler does no work.
 */
using System;
using ComponentArt.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace WebAuditReport.ColumnSelection
{
	public partial class ColumnSelectionDlg : System.Web.UI.UserControl
	{
		protected void Page_Load(object sender, EventArgs e)
		{
		}
	}
}
