// Stand-in for the repository client SDK: how far a record's disposition has gone.
namespace Obnevio.RepositoryAccess.Records
{
    public enum DispositionState
    {
        Pending = 0,
        Partial,
        Confirmed,
    }
}
