// Stand-in for the repository's older COM API (LFSO91Lib): the Fuzzy_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Fuzzy_Type
    {
        FUZZY_TYPE_BY_LETTER_NUM = 0,
        FUZZY_TYPE_BY_PERCENTAGE = 1,
        FUZZY_TYPE_NONE_FUZZY = 2,
        LFSO_FUZZY_LETTER = 3,
        LFSO_FUZZY_NONE = 4,
        LFSO_FUZZY_PERCENT = 5,
    }
}
