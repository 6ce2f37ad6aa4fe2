// Stand-in for the repository client SDK: static repository account lookups.
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Account
    {
        public static AccountInfo GetInfo(SecurityIdentifier sid, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                AccountRecord a = data.Accounts.FirstOrDefault(x => x.Sid == sid.Value);
                if (a == null)
                    throw new ObjectNotFoundException("Account " + sid + " not found.");
                return Info(data, a, s);
            });
        }
    }
}
