// Stand-in for the repository's older COM API (LFSO91Lib): the LFJournalClass object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFJournalClass : ILFJournal
    {
        public void ReadAttachedJournal(ILFEntry p0)
        {
            throw new System.NotSupportedException("LFJournalClass.ReadAttachedJournal is not kept by the repository store stand-in.");
        }
        public bool MoveNext()
        {
            throw new System.NotSupportedException("LFJournalClass.MoveNext is not kept by the repository store stand-in.");
        }
        public ILFJournalEntry Current { get; set; }
    }
}
