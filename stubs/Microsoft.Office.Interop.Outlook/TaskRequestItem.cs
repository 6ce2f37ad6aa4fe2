// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a task request.
namespace Microsoft.Office.Interop.Outlook
{
    public class TaskRequestItem : OutlookItem
    {
    }
}
