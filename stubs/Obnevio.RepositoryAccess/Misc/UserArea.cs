// Stand-in for the repository client SDK: per-user lists of entries, such as the starred entries.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class UserArea
    {
        public static UserAreaInfo GetInfo(string areaId, ISession session)
        {
            return new UserAreaInfo(Entries.Of(session), areaId);
        }
    }
}
