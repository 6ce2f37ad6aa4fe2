// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a task update.
namespace Microsoft.Office.Interop.Outlook
{
    public class TaskRequestUpdateItem : OutlookItem
    {
    }
}
