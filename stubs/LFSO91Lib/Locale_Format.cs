// Stand-in for the repository's older COM API (LFSO91Lib): the Locale_Format constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Locale_Format
    {
        FORMAT_CURRENCY = 0,
        FORMAT_NUMBERS = 1,
        FORMAT_PERCENT = 2,
        FORMAT_SCIENTIFIC = 3,
        Loc_Currency = 4,
        Loc_DDMMYYYY = 5,
        Loc_ISODate = 6,
        Loc_ISODateTime = 7,
        Loc_ISODateTime24 = 8,
        Loc_JulianDate = 9,
        Loc_MMDDYYYY = 10,
        Loc_Number = 11,
        Loc_Time = 12,
        Loc_Time24 = 13,
        LONG_DATE = 14,
        LONG_DATE_TIME = 15,
        LONG_TIME = 16,
        SHORT_DATE = 17,
        SHORT_DATE_TIME = 18,
        SHORT_TIME = 19,
    }
}
