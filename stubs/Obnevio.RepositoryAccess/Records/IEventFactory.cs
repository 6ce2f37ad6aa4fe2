// Stand-in for the repository client SDK: looks up events (replaceable by the callers).
namespace Obnevio.RepositoryAccess.Records
{
    public interface IEventFactory
    {
        EventInfo GetInfo(int id, ISession session);
    }
}
