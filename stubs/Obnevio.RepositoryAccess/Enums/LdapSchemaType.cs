// Stand-in for the repository client SDK: the schema a directory (LDAP) server follows.
namespace Obnevio.RepositoryAccess
{
    public enum LdapSchemaType
    {
        Generic,
        ActiveDirectory,
        NovellEDirectory,
        Rfc2307,
    }
}
