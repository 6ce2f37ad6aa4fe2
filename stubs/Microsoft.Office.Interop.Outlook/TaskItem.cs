// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a task.
namespace Microsoft.Office.Interop.Outlook
{
    public class TaskItem : OutlookItem
    {
    }
}
