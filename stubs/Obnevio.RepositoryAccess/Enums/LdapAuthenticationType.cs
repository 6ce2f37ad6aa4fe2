// Stand-in for the repository client SDK: how the repository signs in to a directory (LDAP) server.
namespace Obnevio.RepositoryAccess
{
    public enum LdapAuthenticationType
    {
        EffectiveUser,
        Anonymous,
        Simple,
    }
}
