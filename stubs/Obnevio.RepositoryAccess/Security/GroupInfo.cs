// Stand-in for the repository client SDK: a repository group and its members.
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class GroupInfo : AccountInfo
    {
        internal GroupInfo(AccountRecord r, Session session) : base(r)
        {
            Members = r.Members.Select(m => new AccountReference(new SecurityIdentifier(m), session)).ToList();
            LinkedAccounts = new List<SecurityIdentifier>();
        }

        public List<AccountReference> Members { get; private set; }

        public List<SecurityIdentifier> LinkedAccounts { get; private set; }
    }
}
