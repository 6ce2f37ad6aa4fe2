// Stand-in for the repository client SDK: what callers read of a calendar cycle.
namespace Obnevio.RepositoryAccess.Records
{
    public interface ICalendarCycleInfo
    {
        int Id { get; }
        string Code { get; }
        string Description { get; }
    }
}
