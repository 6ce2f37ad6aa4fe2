// Stand-in for the repository client SDK: looks up locations (replaceable by the callers).
namespace Obnevio.RepositoryAccess.Records
{
    public interface ILocationFactory
    {
        LocationInfo GetInfo(int id, ISession session);
    }
}
