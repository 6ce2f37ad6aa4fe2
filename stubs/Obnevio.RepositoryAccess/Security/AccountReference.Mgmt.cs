// Stand-in for the repository client SDK: a reference to an account listed by Account.EnumUsers/EnumGroups; the kind of a portable SID.
using LfPortable.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public partial class AccountReference
    {
        public AccountReference(IAccountInfo account) : this(((AccountInfo)account).Sid, ((AccountInfo)account).Session)
        {
        }

        public static bool IsAccountSid(LFSecurityIdentifier sid)
        {
            return IsAccountSid(sid.ConvertToIdentityReference());
        }

        public static bool IsWindowsAccountSid(LFSecurityIdentifier sid)
        {
            return IsWindowsAccountSid(sid.ConvertToIdentityReference());
        }

        public static bool IsLdapAccountSid(LFSecurityIdentifier sid)
        {
            return IsLdapAccountSid(sid.ConvertToIdentityReference());
        }
    }
}
