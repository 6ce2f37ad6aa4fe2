// Stand-in for the repository client SDK: the account queries the security reports make with portable SIDs.
using System.Security.Principal;
using LfPortable.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public static partial class Account
    {
        public static AccountInfo GetInfo(LFSecurityIdentifier sid, ISession session)
        {
            return GetInfo(sid.ConvertToIdentityReference(), session);
        }
    }
}
