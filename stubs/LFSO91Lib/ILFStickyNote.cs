// Stand-in for the repository's older COM API (LFSO91Lib): the ILFStickyNote interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFStickyNote : ILFAnnotation
    {
        int Revisions { get; }
        LFCollection RevisionHistory { get; }
        uint Color { get; set; }
        string Text { get; set; }
        bool KeepHistory { get; set; }
        LFPoint Position { get; }
    }
}
