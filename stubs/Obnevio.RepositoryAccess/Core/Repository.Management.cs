// Stand-in for the repository client SDK: the repository's options as an administrator reads and changes them.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Repository
    {
        public static RepositoryOptions GetOptions(ISession session)
        {
            return new RepositoryOptions(Entries.Of(session), true);
        }
    }
}
