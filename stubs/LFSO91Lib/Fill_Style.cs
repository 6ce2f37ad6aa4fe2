// Stand-in for the repository's older COM API (LFSO91Lib): the Fill_Style constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Fill_Style
    {
        FS_NONE = 0,
        FS_SOLID = 1,
    }
}
