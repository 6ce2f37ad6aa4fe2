// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a delivery report.
namespace Microsoft.Office.Interop.Outlook
{
    public class ReportItem : OutlookItem
    {
    }
}
