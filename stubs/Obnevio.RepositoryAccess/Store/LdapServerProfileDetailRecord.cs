// Stand-in for the repository server's database: the connection settings of a directory (LDAP) server profile.
namespace Obnevio.RepositoryAccess.Store
{
    internal class LdapServerProfileDetailRecord
    {
        public string DistinguishedNameBase = "";
        public int SchemaType;
        public int AuthenticationType;
        public bool IsUsingTls;
        public string LdapUserName = "";
        public string LdapPassword = "";
        public string UniqueAttribute = "";
    }
}
