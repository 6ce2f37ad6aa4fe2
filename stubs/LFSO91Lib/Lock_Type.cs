// Stand-in for the repository's older COM API (LFSO91Lib): the Lock_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Lock_Type
    {
        CHECKOUT = 0,
        IGNORE_PLOCK = 1,
        LCT_NONE = 2,
        LCT_OPTIMISTIC = 3,
        LCT_PESSIMISTIC = 4,
        LCT_READ = 5,
        NONE = 6,
        OL_LOCK = 7,
        WriteLock = 8,
    }
}
