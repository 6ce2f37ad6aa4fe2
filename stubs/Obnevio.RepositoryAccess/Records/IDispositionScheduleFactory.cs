// Stand-in for the repository client SDK: looks up disposition schedules (replaceable by the callers).
namespace Obnevio.RepositoryAccess.Records
{
    public interface IDispositionScheduleFactory
    {
        IDispositionScheduleInfo GetInfo(int id, ISession session);
    }
}
