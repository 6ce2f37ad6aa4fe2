// Stand-in for the repository's older COM API (LFSO91Lib): the EntryFlag constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum EntryFlag
    {
        FOLDER = 1,
        RECORD_FOLDER = 2,
        RECORD_SERIES = 4,
    }
}
