// Stand-in for the repository's older COM API (LFSO91Lib): the LFRecycleBin object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRecycleBin : ILFRecycleBin
    {
        public void RestoreByID(int p0, string p1)
        {
            throw new System.NotSupportedException("LFRecycleBin.RestoreByID is not kept by the repository store stand-in.");
        }
        public LFRecycleBinListing GetListing(int p0, Recycle_Bin_Column p1, Sort_Direction p2)
        {
            throw new System.NotSupportedException("LFRecycleBin.GetListing is not kept by the repository store stand-in.");
        }
    }
}
