// Stand-in for the repository's older COM API (LFSO91Lib): the ILFJournalEntry interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFJournalEntry
    {
        long ID { get; }
        string Schema { get; }
        string Text { get; }
        System.DateTime Timestamp { get; }
    }
}
