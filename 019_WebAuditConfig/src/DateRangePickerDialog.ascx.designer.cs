namespace WebAuditConfig
{
    public partial class DateRangePickerDialog
    {
        protected global::System.Web.UI.ScriptManagerProxy ScriptManagerProxy1;
        protected global::ComponentArt.Web.UI.Dialog Dialog1;
        protected global::System.Web.UI.WebControls.Literal Literal1;
        protected global::WebAuditConfig.DateRangePicker EditDateRangePicker;
        protected global::System.Web.UI.HtmlControls.HtmlButton SelectButton2;
        protected global::System.Web.UI.HtmlControls.HtmlButton CancelButton2;
    }
}
