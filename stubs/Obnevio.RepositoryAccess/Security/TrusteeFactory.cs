// Stand-in for the repository client SDK: reads trustees from the store.
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class TrusteeFactory : ITrusteeFactory
    {
        public ITrusteeInfo GetInfo(LFSecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            string value = sid.ToString();
            return s.Store.Read(data => Info(data.Accounts.FirstOrDefault(a => a.Sid == value), value));
        }

        public IEnumerable<ITrusteeInfo> GetLinkedAccounts(LFSecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            string value = sid.ToString();
            return s.Store.Read(data =>
            {
                AccountRecord group = data.Accounts.FirstOrDefault(a => a.Sid == value && !a.IsUser);
                if (group == null)
                    return new List<ITrusteeInfo>();
                return group.Members.Select(m => Info(data.Accounts.FirstOrDefault(a => a.Sid == m), m)).ToList();
            });
        }

        private static ITrusteeInfo Info(AccountRecord account, string sid)
        {
            if (account == null)
                return new RepositoryTrusteeInfo(sid, sid, TrusteeType.Unknown);
            return new RepositoryTrusteeInfo(account.Name, account.Sid, account.IsUser ? TrusteeType.User : TrusteeType.Group);
        }

        private class RepositoryTrusteeInfo : ITrusteeInfo
        {
            public RepositoryTrusteeInfo(string name, string sid, TrusteeType type)
            {
                AccountName = name;
                Sid = new SecurityIdentifier(sid);
                TrusteeType = type;
            }

            public SecurityIdentifier Sid { get; private set; }

            public string AccountName { get; private set; }
            public TrusteeType TrusteeType { get; private set; }
        }
    }
}
