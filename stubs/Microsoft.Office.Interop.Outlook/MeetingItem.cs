// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a meeting request.
namespace Microsoft.Office.Interop.Outlook
{
    public class MeetingItem : OutlookItem
    {
    }
}
