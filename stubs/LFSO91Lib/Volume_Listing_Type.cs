// Stand-in for the repository's older COM API (LFSO91Lib): the Volume_Listing_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Volume_Listing_Type
    {
        VLT_VOLUME = 0,
        Volume_Listing_ScanningWritable = 1,
    }
}
