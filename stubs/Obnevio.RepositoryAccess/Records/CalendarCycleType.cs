// Stand-in for the repository client SDK: whether a calendar cycle names months of the year or days of the week (the values of the web app's WebCycleType).
namespace Obnevio.RepositoryAccess.Records
{
    public enum CalendarCycleType
    {
        Monthly = 0,
        Annual = Monthly,
        Weekly = 1,
    }
}
