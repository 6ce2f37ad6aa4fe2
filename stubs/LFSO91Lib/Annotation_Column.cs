// Stand-in for the repository's older COM API (LFSO91Lib): the Annotation_Column constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Annotation_Column
    {
        ANNCOL_ANN_TEXT = 0,
        ANNCOL_ATTACHMENT_NAME = 1,
        ANNCOL_CALLOUT_TEXT = 2,
        ANNCOL_CREATOR_NAME = 3,
        ANNCOL_ID = 4,
        ANNCOL_LAST_MODIFIED_TIME = 5,
        ANNCOL_PAGE_NUMBER = 6,
        ANNCOL_PROTECTED = 7,
        ANNCOL_STICKY_NOTE_COLOR = 8,
    }
}
