// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a task refusal.
namespace Microsoft.Office.Interop.Outlook
{
    public class TaskRequestDeclineItem : OutlookItem
    {
    }
}
