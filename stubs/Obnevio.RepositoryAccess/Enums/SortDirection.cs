// Stand-in for the repository client SDK: listing sort order.
namespace Obnevio.RepositoryAccess
{
    public enum SortDirection
    {
        Ascending = 0,
        SORT_ASC = Ascending,
        Descending = 1,
        DESCENDING = Descending,
    }
}
