// Stand-in for the repository's older COM API (LFSO91Lib): the ILFRecycleBinListing interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFRecycleBinListing
    {
        int RowCount { get; }
        void PreloadData(int p0, int p1);
        object get_DatumByColType(int p0, Recycle_Bin_Column p1);
    }
}
