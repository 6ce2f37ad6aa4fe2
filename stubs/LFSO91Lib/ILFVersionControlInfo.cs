// Stand-in for the repository's older COM API (LFSO91Lib): the ILFVersionControlInfo interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFVersionControlInfo
    {
        LFVersionHistory VersionHistory { get; }
        ILFDocumentVersionDiffStats get_DocumentVersionDifferences(object p0, object p1);
        ILFPageVersionDiffStats get_PageVersionDifferences(int p0, int p1, int p2);
        bool IsVersionControlled { get; }
    }
}
