// Stand-in for the repository client SDK: what a named user licence allows (values as the web app's WebNamedUserStatus, which it casts to).
namespace Obnevio.RepositoryAccess
{
    public enum NamedUserStatus
    {
        None = 0,
        Read = 1,
        ReadOnlyAccess = Read,
        Full = 2,
        FullAccess = Full,
        ReadWrite = Full,
        Restricted = 3,
    }
}
