// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a journal entry.
namespace Microsoft.Office.Interop.Outlook
{
    public class JournalItem : OutlookItem
    {
    }
}
