// Stand-in for the repository's older COM API (LFSO91Lib): the Hit_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Hit_Type
    {
        LFSO_HIT_TYPE_COMMENT_SIGNATURE = 0,
        LFSO_HIT_TYPE_COMMENT_TAG = 1,
        LFSO_HIT_TYPE_COMMENT_VERSION = 2,
        LFSO_HIT_TYPE_EAUTHENTICODE = 3,
        LFSO_HIT_TYPE_EAUTHENTICODE_GROUP = 4,
        LFSO_HIT_TYPE_EDOC = 5,
        LFSO_HIT_TYPE_ENTRYNAME = 6,
        LFSO_HIT_TYPE_EXTENSION = 7,
        LFSO_HIT_TYPE_FIELD = 8,
        LFSO_HIT_TYPE_NOTE = 9,
        LFSO_HIT_TYPE_NOTE_CALLOUT = 10,
        LFSO_HIT_TYPE_NOTE_STICKY = 11,
        LFSO_HIT_TYPE_NOTE_TEXT = 12,
        LFSO_HIT_TYPE_PROP_NAME = 13,
        LFSO_HIT_TYPE_TEXT = 14,
    }
}
