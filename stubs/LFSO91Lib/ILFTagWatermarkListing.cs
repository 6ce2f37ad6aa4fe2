// Stand-in for the repository's older COM API (LFSO91Lib): the ILFTagWatermarkListing interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFTagWatermarkListing
    {
        int RowCount { get; }
        object get_DatumByColType(int p0, Tag_Column p1);
    }
}
