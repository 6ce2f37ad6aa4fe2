// Stand-in for the repository's older COM API (LFSO91Lib): the Volume_Property constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Volume_Property
    {
        VPP_SQL_NAME = 0,
    }
}
