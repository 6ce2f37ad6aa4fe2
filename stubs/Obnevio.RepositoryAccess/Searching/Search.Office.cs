// Stand-in for the repository client SDK: a search's result listing read ahead a number of rows (the store reads every row at once).
namespace Obnevio.RepositoryAccess
{
    public partial class Search
    {
        public SearchResultListing GetResultListing(SearchListingSettings settings, int prefetch)
        {
            return GetResultListing(settings);
        }
    }
}
