// Stand-in for the repository client SDK: one hit of a search with its rank (the number of matches).
namespace Obnevio.RepositoryAccess
{
    public class RankedSearchHit
    {
        public int EntryId { get; set; }
        public int Rank { get; set; }
    }
}
