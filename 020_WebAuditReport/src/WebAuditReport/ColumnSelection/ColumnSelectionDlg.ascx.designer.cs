namespace WebAuditReport.ColumnSelection
{
    public partial class ColumnSelectionDlg
    {
        protected global::ComponentArt.Web.UI.Dialog ColumnDlg;

        protected global::System.Web.UI.WebControls.Literal Literal1;

        protected global::System.Web.UI.HtmlControls.HtmlButton OKButton;

        protected global::System.Web.UI.HtmlControls.HtmlButton CancelButton;
    }
}
