// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): item kinds CreateItem makes, with Outlook's numbers.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3,
        olJournalItem = 4,
        olNoteItem = 5,
        olPostItem = 6,
        olDistributionListItem = 7,
    }
}
