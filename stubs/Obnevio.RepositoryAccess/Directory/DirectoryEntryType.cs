// Stand-in for the repository client SDK: the kind of a directory (LDAP) entry.
namespace Obnevio.RepositoryAccess
{
    public enum DirectoryEntryType
    {
        Unknown,
        User,
        Group,
        Container,
    }
}
