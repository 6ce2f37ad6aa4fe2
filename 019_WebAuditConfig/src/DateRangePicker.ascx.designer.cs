namespace WebAuditConfig
{
    public partial class DateRangePicker
    {
        protected global::ComponentArt.Web.UI.Calendar PickerFrom;
        protected global::System.Web.UI.WebControls.Image calendar_from_button;
        protected global::ComponentArt.Web.UI.Calendar PickerTo;
        protected global::System.Web.UI.WebControls.Image calendar_to_button;
        protected global::ComponentArt.Web.UI.Calendar CalendarFrom;
        protected global::ComponentArt.Web.UI.Calendar CalendarTo;
    }
}
