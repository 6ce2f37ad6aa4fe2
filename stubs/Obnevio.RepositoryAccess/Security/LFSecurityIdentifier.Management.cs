// Stand-in for the repository client SDK: a security identifier in its portable form (well-known SIDs and the conversion the management handlers use).
using System.Security.Principal;

namespace LfPortable.Security.Principal
{
    public partial class LFSecurityIdentifier
    {
        public LFSecurityIdentifier(WellKnownSidType type, SecurityIdentifier domainSid)
        {
            m_value = new SecurityIdentifier(type, domainSid).Value;
        }

        public string Value { get { return m_value; } }

        public SecurityIdentifier ToSid()
        {
            return ConvertToIdentityReference();
        }
    }
}
