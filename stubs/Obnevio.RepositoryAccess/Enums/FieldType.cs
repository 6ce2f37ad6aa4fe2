// Stand-in for the repository client SDK: field data types.
namespace Obnevio.RepositoryAccess
{
    public enum FieldType
    {
        Unknown = 0,
        String = 1,
        LongInteger = 2,
        Long = LongInteger,
        Integer = LongInteger,
        ShortInteger = 3,
        Short = ShortInteger,
        Number = 4,
        Double = Number,
        Date = 5,
        DateTime = 6,
        Time = 7,
        List = 8,
        Blob = 9,
        TimeOfDay = 10,
        AutoId = 11,
        Bitmap = 12,
    }
}
