// Stand-in for the repository client SDK: looks up events in the repository.
namespace Obnevio.RepositoryAccess.Records
{
    public class EventFactory : IEventFactory
    {
        public EventInfo GetInfo(int id, ISession session)
        {
            return Event.GetInfo(id, session);
        }
    }
}
