// Stand-in for the repository's older COM API (LFSO91Lib): the EntryTypeConstants constants that 015 compares with an entry's Entry_Type
namespace LFSO91Lib
{
    public static class EntryTypeConstants
    {
        public const Entry_Type LFDOCUMENT = (Entry_Type)1;
        public const Entry_Type LFSHORTCUT = (Entry_Type)2;
    }
}
