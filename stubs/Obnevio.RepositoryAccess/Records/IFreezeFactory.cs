// Stand-in for the repository client SDK: looks up the freezes on entries (replaceable by the callers).
namespace Obnevio.RepositoryAccess.Records
{
    public interface IFreezeFactory
    {
        FreezeCollection GetFreezes(int entryId, ISession session);
    }
}
