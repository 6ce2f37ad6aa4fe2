// Stand-in for the repository's older COM API (LFSO91Lib): the ILFPageVersionDiffStats interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFPageVersionDiffStats
    {
        int AnnotationsAdded { get; }
        int AnnotationsChanged { get; }
        int AnnotationsDeleted { get; }
        bool TextChanged { get; }
        bool ImageChanged { get; }
    }
}
