// Stand-in for the repository client SDK: the kind of a portable SID.
using System.Security.Principal;
using LfPortable.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public partial class AccountReference
    {
        public static bool IsLFDSAccountSid(LFSecurityIdentifier sid)
        {
            return IsLFDSAccountSid(sid.ConvertToIdentityReference());
        }
    }
}
