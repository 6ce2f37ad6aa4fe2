// Stand-in for the portable security library: a SID in its portable form.
using System.Security.Principal;

namespace LfPortable.Security.Principal
{
    public static class SecurityIdentifierExtensions
    {
        public static LFSecurityIdentifier ToLFSid(this SecurityIdentifier sid)
        {
            return LFSecurityIdentifier.ToLFSid(sid);
        }
    }
}
