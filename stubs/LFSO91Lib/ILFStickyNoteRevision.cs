// Stand-in for the repository's older COM API (LFSO91Lib): the ILFStickyNoteRevision interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFStickyNoteRevision
    {
        string UserName { get; }
        object Timestamp { get; }
        string Text { get; }
    }
}
