// Stand-in for the repository client SDK: changing a repository group's members and linked directory accounts.
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class GroupInfo
    {
        public GroupInfo()
        {
            Members = new List<AccountReference>();
            LinkedAccounts = new List<SecurityIdentifier>();
        }

        internal override void Load(StoreData data, AccountRecord r, Session session)
        {
            base.Load(data, r, session);
            TrusteeExtraRecord x;
            if (data.TrusteeExtras.TryGetValue(r.Sid, out x))
                LinkedAccounts = x.LinkedAccounts.Select(l => new SecurityIdentifier(l)).ToList();
        }

        public void AddMember(AccountReference account)
        {
            if (!Members.Any(m => m.ToSecurityIdentifier() == account.ToSecurityIdentifier()))
                Members.Add(account);
        }

        public void RemoveMember(string accountName)
        {
            Members.RemoveAll(m => string.Equals(m.AccountName, accountName, System.StringComparison.OrdinalIgnoreCase));
        }

        public void ClearMembers()
        {
            Members.Clear();
        }

        public void LinkWindowsAccount(SecurityIdentifier sid)
        {
            if (!LinkedAccounts.Contains(sid))
                LinkedAccounts.Add(sid);
        }

        public void LinkWindowsAccount(LFSecurityIdentifier sid)
        {
            LinkWindowsAccount(sid.ConvertToIdentityReference());
        }

        public override void UnlinkWindowsAccount(SecurityIdentifier sid)
        {
            LinkedAccounts.Remove(sid);
        }

        public void UnlinkWindowsAccount(LFSecurityIdentifier sid)
        {
            UnlinkWindowsAccount(sid.ConvertToIdentityReference());
        }

        internal override void SaveTo(StoreData data, AccountRecord r)
        {
            r.Members = Members.Select(m => m.ToSecurityIdentifier().Value).Distinct().ToList();
            data.ExtraOf(r.Sid).LinkedAccounts = LinkedAccounts.Select(l => l.Value).Distinct().ToList();
        }
    }
}
