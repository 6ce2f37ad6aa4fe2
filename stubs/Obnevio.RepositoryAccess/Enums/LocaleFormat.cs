// Stand-in for the repository client SDK: formats of SessionLocale.Format.
namespace Obnevio.RepositoryAccess
{
    public enum LocaleFormat
    {
        Default = 0,
        DEFAULT = Default,
        General = Default,
        Decimal = 1,
        Number = Decimal,
        Currency = 2,
        Date = 3,
        ShortDate = 4,
        Time = 5,
        ShortTime = 6,
        ShortDateTime = 7,
        LongDateTime = 8,
        FullDateTime = LongDateTime,
        // the names of the management pages
        LocalTime = ShortDateTime,
        YearMonthDayHourMinuteSecond = LongDateTime,
    }
}
