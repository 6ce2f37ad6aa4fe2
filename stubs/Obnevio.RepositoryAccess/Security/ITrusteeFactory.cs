// Stand-in for the repository client SDK: reads trustees.
using System.Collections.Generic;
using LfPortable.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public interface ITrusteeFactory
    {
        ITrusteeInfo GetInfo(LFSecurityIdentifier sid, ISession session);
        /// <summary>The accounts linked to a trustee: for a group, its members.</summary>
        IEnumerable<ITrusteeInfo> GetLinkedAccounts(LFSecurityIdentifier sid, ISession session);
    }
}
