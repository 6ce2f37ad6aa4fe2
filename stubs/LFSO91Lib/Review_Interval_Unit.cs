// Stand-in for the repository's older COM API (LFSO91Lib): the Review_Interval_Unit constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Review_Interval_Unit
    {
        Review_Interval_Unit_None = 0,
    }
}
