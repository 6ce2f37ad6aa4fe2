// Stand-in for the repository's older COM API (LFSO91Lib): the Box_Style constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Box_Style
    {
        BOXSTYLE_ELLIPSE = 0,
        BOXSTYLE_RECTANGLE = 1,
        BOXSTYLE_ROUND_RECTANGLE = 2,
    }
}
