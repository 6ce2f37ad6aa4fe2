namespace WebAuditReport.ColumnSelection
{
    public partial class ColumnSelectionPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::WebAuditReport.ColumnSelection.ColumnSelectionCtrl ColumnSelectionControl;
    }
}
