// Stand-in for the repository client SDK: the access token of an account named by a portable SID.
using System.Security.Principal;
using LfPortable.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        public static EffectiveAccessTokenInfo GetEffectiveAccessTokenInfo(LFSecurityIdentifier sid, ISession session)
        {
            return GetEffectiveAccessTokenInfo(sid.ConvertToIdentityReference(), session);
        }
    }
}
