namespace WebAuditReport.ColumnSelection
{
    public partial class ColumnSelectionCtrl
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl HiddenColumns;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl VisibleColumns;
    }
}
