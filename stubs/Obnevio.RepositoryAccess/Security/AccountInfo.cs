// Stand-in for the repository client SDK: a repository account, user or group.
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class AccountInfo
    {
        internal AccountInfo(AccountRecord r)
        {
            Name = r.Name;
            Sid = new SecurityIdentifier(r.Sid);
            TrusteeType = r.IsUser ? TrusteeType.LocalUser : TrusteeType.LocalGroup;
        }

        public string Name { get; set; }
        public SecurityIdentifier Sid { get; private set; }
        public TrusteeType TrusteeType { get; private set; }
    }
}
