// Stand-in for the repository client SDK: what GetRankedSearchHits adds to each hit.
namespace Obnevio.RepositoryAccess
{
    public enum RankedSearchHitOptions
    {
        None = 0,
    }
}
