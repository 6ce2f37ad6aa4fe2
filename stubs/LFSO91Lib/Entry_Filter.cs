// Stand-in for the repository's older COM API (LFSO91Lib): the Entry_Filter constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Entry_Filter
    {
        ENTRY_ALL_TYPE = 1,
        ENTRY_DOC_TYPE = 2,
        ENTRY_FOLDER_TYPE = 4,
    }
}
