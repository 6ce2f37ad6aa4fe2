// Stand-in for the repository client SDK: the access token, record and groups of an account named by a portable SID or a reference.
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        public static EffectiveAccessTokenInfo GetEffectiveAccessTokenInfo(LFSecurityIdentifier sid, ISession session)
        {
            return GetEffectiveAccessTokenInfo(sid.ConvertToIdentityReference(), session);
        }

        /// <summary>The account's record, with the privileges it holds through itself and its groups.</summary>
        public static TrusteeInfo GetInfo(AccountReference account, ISession session)
        {
            SecurityIdentifier sid = account.ToSecurityIdentifier();
            TrusteeInfo info = GetInfo(sid, session);
            Session s = Entries.Of(session);
            info.Privileges = (Privileges)s.Store.Read(data => Security.PrivilegesOf(data, Security.SidsOf(data, sid.Value)));
            return info;
        }

        /// <summary>Every group the account belongs to, directly or through other groups, Everyone included.</summary>
        public static IEnumerable<AccountReference> EnumInheritedGroups(LFSecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            string own = sid.ConvertToIdentityReference().Value;
            List<string> groups = s.Store.Read(data => Security.SidsOf(data, own).Where(g => g != own).ToList());
            return groups.Select(g => new AccountReference(new SecurityIdentifier(g), s)).ToList();
        }
    }
}
