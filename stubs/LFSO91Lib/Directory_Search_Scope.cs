// Stand-in for the repository's older COM API (LFSO91Lib): the Directory_Search_Scope constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Directory_Search_Scope
    {
        LFDS_SCOPE_ONE_LEVEL_DEPTH = 0,
    }
}
