// Stand-in for the repository's older COM API (LFSO91Lib): the Entry_Namespace_Flag constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Entry_Namespace_Flag
    {
        ENF_COPY_CONTENT = 1,
        ENF_NON_SHORTCUTTABLE = 2,
    }
}
