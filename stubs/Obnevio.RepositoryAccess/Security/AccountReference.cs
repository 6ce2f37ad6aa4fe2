// Stand-in for the repository client SDK: a reference to an account (user or group) by SID.
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class AccountReference
    {
        readonly SecurityIdentifier m_sid;

        public AccountReference(SecurityIdentifier sid, ISession session)
        {
            m_sid = sid;
            Session s = Entries.Of(session);
            AccountRecord a = s.Store.Read(data => data.Accounts.FirstOrDefault(x => x.Sid == sid.Value));
            AccountName = a != null ? a.Name : sid.Value;
            IsUser = a == null || a.IsUser;
            TrusteeType = a == null ? TrusteeType.WindowsAccount : a.IsUser ? TrusteeType.LocalUser : TrusteeType.LocalGroup;
        }

        public string AccountName { get; private set; }
        public bool IsUser { get; private set; }
        public TrusteeType TrusteeType { get; private set; }

        public SecurityIdentifier ToSecurityIdentifier()
        {
            return m_sid;
        }

        /// <summary>Repository accounts have SIDs S-1-9-1-n, directory accounts S-1-9-2-n, LDAP accounts S-1-9-3-n.</summary>
        public static bool IsWindowsAccountSid(SecurityIdentifier sid)
        {
            return sid.Value.StartsWith("S-1-5-");
        }

        public static bool IsLFDSAccountSid(SecurityIdentifier sid)
        {
            return sid.Value.StartsWith("S-1-9-2-");
        }

        public static bool IsLdapAccountSid(SecurityIdentifier sid)
        {
            return sid.Value.StartsWith("S-1-9-3-");
        }

        public override bool Equals(object obj)
        {
            var other = obj as AccountReference;
            return other != null && other.m_sid == m_sid;
        }

        public override int GetHashCode()
        {
            return m_sid.GetHashCode();
        }
    }
}
