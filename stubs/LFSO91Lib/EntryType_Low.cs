// Stand-in for the repository's older COM API (LFSO91Lib): the EntryType_Low constants that 015 compares with an entry's Entry_Type
namespace LFSO91Lib
{
    public static class EntryType_Low
    {
        public const Entry_Type FOLDER_BOOKMARK = (Entry_Type)50;
        public const Entry_Type FOLDER_BOOKMARK_SYNONYM = (Entry_Type)51;
    }
}
