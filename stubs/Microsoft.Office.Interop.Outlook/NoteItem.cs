// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): a note.
namespace Microsoft.Office.Interop.Outlook
{
    public class NoteItem : OutlookItem
    {
    }
}
