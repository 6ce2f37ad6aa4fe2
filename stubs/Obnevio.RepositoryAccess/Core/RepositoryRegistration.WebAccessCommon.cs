// Stand-in for the repository client SDK: the server of a registered repository, without a session.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryRegistration
    {
        public Server GetServer()
        {
            return new Server(RepositoryStore.Open(Name));
        }
    }
}
