// Stand-in for the repository's older COM API (LFSO91Lib): the Directory_Search_Flag constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Directory_Search_Flag
    {
        LFDS_ENTRY_TYPE_GROUP = 1,
        LFDS_ENTRY_TYPE_USER = 2,
    }
}
