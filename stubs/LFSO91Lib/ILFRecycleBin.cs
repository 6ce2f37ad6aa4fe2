// Stand-in for the repository's older COM API (LFSO91Lib): the ILFRecycleBin interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFRecycleBin
    {
        LFRecycleBinListing GetListing(int p0, Recycle_Bin_Column p1, Sort_Direction p2);
    }
}
