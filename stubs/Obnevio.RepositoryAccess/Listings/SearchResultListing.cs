// Stand-in for the repository client SDK: the listing of a search's results.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class SearchResultListing : EntryListingBase
    {
        internal SearchResultListing(Session session, EntryListingBaseSettings settings, StoreData data, IEnumerable<EntryRecord> rows, Dictionary<int, int> hitCounts)
            : base(session, settings, data, rows, hitCounts)
        {
        }
    }
}
