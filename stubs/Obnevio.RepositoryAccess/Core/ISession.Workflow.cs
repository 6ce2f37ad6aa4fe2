// Stand-in for the repository client SDK: the session members the business process pages use.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        string HostName { get; }
        DelegatedAccessToken GetDelegatedAccessToken(DateTime expires, int maxUses, Privileges privileges, bool allowRenew);
    }
}
