// Stand-in for the repository client SDK: sort columns of the entry lock listing.
namespace Obnevio.RepositoryAccess
{
    public enum PersistentLockColumn
    {
        EntryName = 0,
        Path = 1,
        Owner = 2,
        CreationTime = 3,
        TypeName = 4,
    }
}
