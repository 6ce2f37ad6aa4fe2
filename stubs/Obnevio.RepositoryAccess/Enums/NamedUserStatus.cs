// Stand-in for the repository client SDK: what a named user licence allows.
namespace Obnevio.RepositoryAccess
{
    public enum NamedUserStatus
    {
        None = 0,
        Full = 1,
        FullAccess = Full,
        ReadWrite = Full,
        Read = 2,
        ReadOnlyAccess = Read,
        Restricted = 3,
    }
}
