// Stand-in for the repository client SDK: a SID of the system's kind taken as the portable kind.
using System.Security.Principal;

namespace LfPortable.Security.Principal
{
    public partial class LFSecurityIdentifier
    {
        public static explicit operator LFSecurityIdentifier(SecurityIdentifier sid)
        {
            return sid == null ? null : ToLFSid(sid);
        }
    }
}
