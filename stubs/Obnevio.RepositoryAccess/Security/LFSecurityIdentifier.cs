// Stand-in for the repository client SDK: a security identifier in its portable form.
using System;
using System.Security.Principal;

namespace LfPortable.Security.Principal
{
    [Serializable]
    public partial class LFSecurityIdentifier : IEquatable<LFSecurityIdentifier>
    {
        private readonly string m_value;

        public LFSecurityIdentifier(string sid)
        {
            m_value = new SecurityIdentifier(sid).Value;
        }

        public static LFSecurityIdentifier ToLFSid(SecurityIdentifier sid)
        {
            return new LFSecurityIdentifier(sid.Value);
        }

        public SecurityIdentifier ConvertToIdentityReference()
        {
            return new SecurityIdentifier(m_value);
        }

        public bool IsWellKnown(WellKnownSidType type)
        {
            return ConvertToIdentityReference().IsWellKnown(type);
        }

        public bool Equals(LFSecurityIdentifier other)
        {
            return other != null && other.m_value == m_value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as LFSecurityIdentifier);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public override string ToString()
        {
            return m_value;
        }
    }
}
