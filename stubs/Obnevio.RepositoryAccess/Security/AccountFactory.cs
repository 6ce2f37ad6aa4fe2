// Stand-in for the repository client SDK: reads repository accounts from the store.
using System;
using System.Linq;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class AccountFactory : IAccountFactory
    {
        public IAccountInfo GetInfo(LFSecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            string value = sid.ToString();
            return s.Store.Read(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == value);
                if (a == null)
                    throw new ObjectNotFoundException("Account " + value + " not found.");
                string[] groups = data.Accounts.Where(g => !g.IsUser && g.Members.Contains(a.Sid)).Select(g => g.Name).ToArray();
                return (IAccountInfo)new RepositoryAccountInfo(a.Name, groups, a.IsUser);
            });
        }

        private class RepositoryAccountInfo : IUserInfo
        {
            public RepositoryAccountInfo(string name, string[] groups, bool isUser)
            {
                Name = name;
                Groups = groups;
            }

            public string Name { get; private set; }
            public string[] Groups { get; private set; }
        }
    }
}
