// Stand-in for the repository client SDK: the repository of a session given by its interface.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Repository
    {
        public Repository(ISession session) : this(Entries.Of(session))
        {
        }
    }
}
