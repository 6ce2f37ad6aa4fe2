namespace WebAuditReport
{
    public partial class DateRangePickerCtrl
    {
        protected global::System.Web.UI.WebControls.Panel OuterPanel;
        protected global::System.Web.UI.WebControls.RadioButton RadioRange;
        protected global::System.Web.UI.WebControls.RadioButton RadioBeginning;
        protected global::System.Web.UI.WebControls.RadioButton RadioEnding;
        protected global::System.Web.UI.WebControls.RadioButton RadioAge;
        protected global::WebAuditReport.DateTimePickerCtrl DateTimePick1;
        protected global::WebAuditReport.DateTimePickerCtrl DateTimePick2;
        protected global::System.Web.UI.WebControls.TextBox AgeTextBox;
    }
}
