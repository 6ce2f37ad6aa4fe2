// Stand-in for the repository client SDK: whether a search hands out results as it finds them.
namespace Obnevio.RepositoryAccess
{
    public enum SearchExecutionMode
    {
        ConventionalMode,
        StreamingMode,
        /// <summary>The newer SDK's name: the results are handed out while the search runs.</summary>
        Parallel = StreamingMode,
    }
}
