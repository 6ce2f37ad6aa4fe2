// Stand-in for the repository client SDK: how far a record's final disposition has gone.
namespace Obnevio.RepositoryAccess.Records
{
    public enum DispositionState
    {
        Indeterminate = 0,
        Pending = Indeterminate,
        BeingTested = Indeterminate,
        /// <summary>Some of a record folder's records have been disposed of.</summary>
        Partial = 1,
        Confirmed = 2,
    }
}
