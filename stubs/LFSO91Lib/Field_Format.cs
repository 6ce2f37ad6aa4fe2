// Stand-in for the repository's older COM API (LFSO91Lib): the Field_Format constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Field_Format
    {
        FF_CUSTOM_DATE = 0,
        FF_LONGDATE = 1,
        FF_LONGDATETIME = 2,
        FF_LONGTIME = 3,
        FF_SHORTDATE = 4,
        FF_SHORTDATETIME = 5,
        FF_SHORTTIME = 6,
        FORMAT_CUSTOM = 7,
        Loc_Currency = 8,
        Loc_Custom = 9,
        Loc_DDMMYYYY = 10,
        Loc_ISODate = 11,
        Loc_ISODateTime = 12,
        Loc_ISODateTime24 = 13,
        Loc_JulianDate = 14,
        Loc_MMDDYYYY = 15,
        Loc_Number = 16,
        Loc_Time = 17,
        Loc_Time24 = 18,
        Loc_Undefined = 19,
        NUMERIC_FORMAT_CURRENCY = 20,
        NUMERIC_FORMAT_EXPONENT = 21,
        NUMERIC_FORMAT_PERCENT = 22,
    }
}
