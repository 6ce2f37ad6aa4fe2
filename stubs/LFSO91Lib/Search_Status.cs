// Stand-in for the repository's older COM API (LFSO91Lib): the Search_Status constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Search_Status
    {
        LFSO_SEARCH_STATUS_RUNNING = 0,
        LFSO_SEARCH_STATUS_DONE = 1,
    }
}
