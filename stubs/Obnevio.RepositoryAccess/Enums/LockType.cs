// Stand-in for the repository client SDK: kinds of entry lock.
namespace Obnevio.RepositoryAccess
{
    public enum LockType
    {
        None = 0,
        Exclusive = 1,
        SingleWriter = 2,
        Lock_SharedCom = 3,
        CheckedOut = 4,
    }
}
