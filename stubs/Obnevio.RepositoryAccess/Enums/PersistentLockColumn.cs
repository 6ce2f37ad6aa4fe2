// Stand-in for the repository client SDK: the columns a listing of locks sorts by.
namespace Obnevio.RepositoryAccess
{
    public enum PersistentLockColumn
    {
        EntryName = 0,
        TypeName = 1,
        OwnerName = 2,
        CreationTime = 3,
        EntryId = 4,
    }
}
