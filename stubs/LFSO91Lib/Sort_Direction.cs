// Stand-in for the repository's older COM API (LFSO91Lib): the Sort_Direction constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Sort_Direction
    {
        SD_ASCENDING = 0,
        SD_DESCENDING = 1,
    }
}
