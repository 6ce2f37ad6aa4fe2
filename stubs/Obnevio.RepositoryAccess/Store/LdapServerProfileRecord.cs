// Stand-in for the repository server's database: a directory (LDAP) server the repository knows.
namespace Obnevio.RepositoryAccess.Store
{
    internal class LdapServerProfileRecord
    {
        public int Id;
        public string Name;
        public string Server;
        public int Port = 389;
    }
}
