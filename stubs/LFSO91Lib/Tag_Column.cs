// Stand-in for the repository's older COM API (LFSO91Lib): the Tag_Column constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Tag_Column
    {
        COLTYPE_TAG_STRING = 0,
        LFTAGWATERMARKLISTING_TAGID = 1,
        TagCol_ID = 2,
        TagCol_Name = 3,
        TagCol_WatermarkRequired = 4,
        TW_COL_GROUP = 5,
        TW_COL_ID = 6,
        TW_COL_TEXT = 7,
        WATERMARK = 8,
    }
}
