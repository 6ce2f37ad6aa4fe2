// Stand-in for the repository's older COM API (LFSO91Lib): the Feature_Right constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Feature_Right
    {
        ClearSignatures = 1,
        Exporting_Right = 64,
        FEAT_RIGHT_FULLPATH = 2,
        FEATURE_RIGHT_SET_WATERMARKS_DYNAMICALLY = 2048,
        FR_WATERMARK_WRITE = 2048,
        FRT_DELETE = 2,
        FRT_EDIT_TEXT = 128,
        FRT_ELECTRONIC_DOCUMENT_CAPTURE = 4,
        FRT_EXPORT = 64,
        FRT_IMPORT = 8,
        FRT_MIGRATION = 1024,
        FRT_MORE_INFO = 16,
        FRT_MOVE_OR_COPY = 1,
        FRT_PRINT = 32,
        FRT_PROCESSOR = 256,
        FRT_SEARCH = 16,
        LF_FR_MAP_EDIT = 512,
        LF_FR_READONLY_USER_ADMIN = 4096,
        Printing_Right = 32,
        READ_ALL_ENTRIES = 8192,
    }
}
