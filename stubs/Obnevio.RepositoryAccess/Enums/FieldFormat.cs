// Stand-in for the repository client SDK: display formats of a field.
namespace Obnevio.RepositoryAccess
{
    public enum FieldFormat
    {
        None = 0,
        General = None,
        Decimal = 1,
        Currency = 2,
        Percent = 3,
        Scientific = 4,
        Date = 5,
        ShortDate = 6,
        LongDate = 7,
        Time = 8,
        ShortTime = 9,
        LongTime = 10,
        ShortDateTime = 11,
        LongDateTime = 12,
        Custom = 13,
        Pattern = Custom,
    }
}
