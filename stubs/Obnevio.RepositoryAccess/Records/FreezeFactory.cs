// Stand-in for the repository client SDK: looks up the freezes on entries in the repository.
namespace Obnevio.RepositoryAccess.Records
{
    public class FreezeFactory : IFreezeFactory
    {
        public FreezeCollection GetFreezes(int entryId, ISession session)
        {
            return Freeze.GetFreezes(entryId, session);
        }
    }
}
