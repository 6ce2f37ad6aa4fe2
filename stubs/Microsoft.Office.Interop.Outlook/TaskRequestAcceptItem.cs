// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a task acceptance.
namespace Microsoft.Office.Interop.Outlook
{
    public class TaskRequestAcceptItem : OutlookItem
    {
    }
}
