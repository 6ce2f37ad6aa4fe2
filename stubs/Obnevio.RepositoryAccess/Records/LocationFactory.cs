// Stand-in for the repository client SDK: looks up locations in the repository.
namespace Obnevio.RepositoryAccess.Records
{
    public class LocationFactory : ILocationFactory
    {
        public LocationInfo GetInfo(int id, ISession session)
        {
            return Location.GetInfo(id, session);
        }
    }
}
