namespace WebAuditReport.SecDescDlg
{
	public partial class SecDescDlg
	{
		protected global::ComponentArt.Web.UI.Dialog sdDlg;

		protected global::System.Web.UI.WebControls.Literal Literal1;

		protected global::System.Web.UI.WebControls.Panel cntPanel;

		protected global::System.Web.UI.WebControls.Button clBttn;
	}
}
