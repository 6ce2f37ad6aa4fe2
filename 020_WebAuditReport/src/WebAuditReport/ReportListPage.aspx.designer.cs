namespace WebAuditReport
{
	public partial class ReportListPage
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;

		protected global::System.Web.UI.ScriptManager ScriptManager1;

		protected ReportListCtrl thisReportListCtrl;
	}
}
