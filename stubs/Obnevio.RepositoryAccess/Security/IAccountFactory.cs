// Stand-in for the repository client SDK: reads repository accounts.
using LfPortable.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public interface IAccountFactory
    {
        IAccountInfo GetInfo(LFSecurityIdentifier sid, ISession session);
    }
}
