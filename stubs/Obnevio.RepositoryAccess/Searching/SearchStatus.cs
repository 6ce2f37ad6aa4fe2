// Stand-in for the repository client SDK: how far a search has run.
namespace Obnevio.RepositoryAccess
{
    public enum SearchStatus
    {
        NotStarted,
        Running,
        Completed,
        Cancelled,
        /// <summary>The newer SDK's name for a search still running.</summary>
        Incomplete = Running,
    }
}
