namespace WebAuditReport.EventPicker
{
    public partial class EventPickerControl
    {
        protected global::ComponentArt.Web.UI.TreeView ReportSetupEvents;
    }
}
