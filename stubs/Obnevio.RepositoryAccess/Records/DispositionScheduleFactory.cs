// Stand-in for the repository client SDK: looks up disposition schedules in the repository.
namespace Obnevio.RepositoryAccess.Records
{
    public class DispositionScheduleFactory : IDispositionScheduleFactory
    {
        public IDispositionScheduleInfo GetInfo(int id, ISession session)
        {
            return DispositionSchedule.GetInfo(id, session);
        }
    }
}
