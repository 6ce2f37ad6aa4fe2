// Stand-in for the repository client SDK: a trustee (account known to the repository) with its names.
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public partial class TrusteeInfo
    {
        internal TrusteeInfo(string name, SecurityIdentifier sid, TrusteeType type, bool isUser)
        {
            LfdsName = name;
            LdapFriendlyName = "";
            LdapDistinguishedName = "";
            Sid = sid;
            TrusteeType = type;
            IsLfdsUser = isUser && type == TrusteeType.LFDSAccount;
            IsLdapUser = isUser && type == TrusteeType.LdapAccount;
        }

        public string LfdsName { get; private set; }
        public string LdapFriendlyName { get; private set; }
        public string LdapDistinguishedName { get; private set; }
        public SecurityIdentifier Sid { get; private set; }
        public TrusteeType TrusteeType { get; private set; }
        public bool IsLfdsUser { get; private set; }
        public bool IsLdapUser { get; private set; }
    }
}
