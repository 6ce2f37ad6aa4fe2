// Stand-in for the repository's older COM API (LFSO91Lib): the ILFContextHitListing interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFContextHitListing
    {
        int RowCount { get; }
        void PreloadData(int p0, int p1);
        ILFContextHit get_ContextHit(int p0);
    }
}
