// Stand-in for the repository's older COM API (LFSO91Lib): the LFEntryType constants that 015 compares with an entry's Entry_Type
namespace LFSO91Lib
{
    public static class LFEntryType
    {
        public const Entry_Type Document = (Entry_Type)1;
        public const Entry_Type LFDOCUMENTTYPE = (Entry_Type)1;
        public const Entry_Type LFSHORTCUTTYPE = (Entry_Type)2;
    }
}
