// Stand-in for the repository client SDK: a directory (LDAP) server profile of the repository.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LdapServerProfileInfo
    {
        internal LdapServerProfileInfo(LdapServerProfileRecord r)
        {
            Id = r.Id;
            Name = r.Name;
        }

        public int Id { get; private set; }
        public string Name { get; set; }
    }
}
