// Stand-in for the audit service's reader of a Windows user: its SID and group SIDs.
using System.Security.Principal;

namespace AuditCommon.Search
{
    public class WindowsIdentityReader : IClaimsReader
    {
        private readonly WindowsPrincipal m_principal;

        public WindowsIdentityReader(WindowsPrincipal principal)
        {
            m_principal = principal;
        }

        public bool IsInRole(ITrustee trustee)
        {
            var sid = new SecurityIdentifier(trustee.TrusteeSid);
            var identity = (WindowsIdentity)m_principal.Identity;
            return sid.Equals(identity.User) || (identity.Groups != null && identity.Groups.Contains(sid));
        }
    }
}
