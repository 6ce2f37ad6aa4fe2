// Stand-in for the repository's older COM API (LFSO91Lib): the EntryType constants that 015 compares with an entry's Entry_Type
namespace LFSO91Lib
{
    public static class EntryType
    {
        public const Entry_Type Document = (Entry_Type)1;
        public const Entry_Type eEntryTypeDocument = (Entry_Type)1;
        public const Entry_Type ENTRY_TYPE_DOCUMENT = (Entry_Type)1;
        public const Entry_Type EntryTypeDocument = (Entry_Type)1;
        public const Entry_Type ETDocument = (Entry_Type)1;
        public const Entry_Type ETF_DOCUMENT = (Entry_Type)1;
        public const Entry_Type ETF_SHORTCUT = (Entry_Type)2;
        public const Entry_Type FL_TYPE_DOCUMENT = (Entry_Type)1;
        public const Entry_Type FL_TYPE_FOLDER = (Entry_Type)0;
    }
}
