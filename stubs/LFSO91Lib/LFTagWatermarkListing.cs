// Stand-in for the repository's older COM API (LFSO91Lib): the LFTagWatermarkListing object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTagWatermarkListing : ILFTagWatermarkListing
    {
        public int RowCount { get; set; }
        public object get_DatumByColType(int p0, Tag_Column p1)
        {
            throw new System.NotSupportedException("LFTagWatermarkListing.get_DatumByColType is not kept by the repository store stand-in.");
        }
    }
}
