// Stand-in for the repository's older COM API (LFSO91Lib): the ILFJournal interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFJournal
    {
        void ReadAttachedJournal(ILFEntry p0);
        bool MoveNext();
        ILFJournalEntry Current { get; }
    }
}
