// Stand-in for the repository client SDK: static trustee queries.
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Trustee
    {
        /// <summary>The members of a group.</summary>
        public static IEnumerable<AccountReference> EnumGroups(SecurityIdentifier groupSid, ISession session)
        {
            Session s = Entries.Of(session);
            List<string> members = s.Store.Read(data =>
            {
                AccountRecord g = data.Accounts.FirstOrDefault(x => x.Sid == groupSid.Value && !x.IsUser);
                return g != null ? g.Members.ToList() : new List<string>();
            });
            return members.Select(m => new AccountReference(new SecurityIdentifier(m), s)).ToList();
        }

        /// <summary>The Windows accounts known to the repository; the store keeps none of its own.</summary>
        public static WindowsAccountReader EnumAllWindowsAccounts(ISession session, int start, int count)
        {
            Session s = Entries.Of(session);
            return new WindowsAccountReader(s.Store.Read(data => data.Accounts.Where(a => a.Sid.StartsWith("S-1-5-"))
                .Select(a => new TrusteeInfo(a.Name, new SecurityIdentifier(a.Sid), TrusteeType.WindowsAccount, a.IsUser))
                .Skip(start).Take(count < 0 ? int.MaxValue : count).ToList()).Select(t => t.Load(s)).ToList());
        }

        public static EffectiveAccessTokenInfo GetEffectiveAccessTokenInfo(SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                HashSet<string> sids = Security.SidsOf(data, sid.Value);
                var token = new EffectiveAccessTokenInfo();
                foreach (AccountRecord a in data.Accounts.Where(a => sids.Contains(a.Sid)))
                {
                    if (a.Sid != sid.Value)
                        token.Groups.Add(new SecurityIdentifier(a.Sid));
                    token.FeatureRights |= (FeatureRights)a.FeatureRights;
                    token.Privileges |= (Privileges)a.Privileges;
                    token.SuccessAuditMasks |= (AuditClasses)a.SuccessAuditMask;
                    token.FailureAuditMasks |= (AuditClasses)a.FailureAuditMask;
                    token.Watermarks.AddRange(a.Watermarks);
                    foreach (int id in a.Tags)
                    {
                        TagRecord t = data.Tags.FirstOrDefault(x => x.Id == id);
                        if (t != null)
                            token.Tags.Add(new AssignedTag(t.Id, t.Name, t.IsSecure));
                    }
                }
                return token;
            });
        }
    }
}
