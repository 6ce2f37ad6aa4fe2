// Stand-in for the repository's older COM API (LFSO91Lib): the Line_Ending constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Line_Ending
    {
    }
}
