// Stand-in for the repository's older COM API (LFSO91Lib): the LFFeature constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum LFFeature
    {
        LF_FEATURE_RECORDS_MANAGEMENT = 0,
    }
}
