// Stand-in for the repository's older COM API (LFSO91Lib): the LFRecycleBinListing object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRecycleBinListing : ILFRecycleBinListing
    {
        public int RowCount { get; set; }
        public void PreloadData(int p0, int p1)
        {
            throw new System.NotSupportedException("LFRecycleBinListing.PreloadData is not kept by the repository store stand-in.");
        }
        public object get_DatumByColType(int p0, Recycle_Bin_Column p1)
        {
            throw new System.NotSupportedException("LFRecycleBinListing.get_DatumByColType is not kept by the repository store stand-in.");
        }
    }
}
