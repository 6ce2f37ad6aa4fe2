// Stand-in for the repository client SDK: the listing of a user area's entries.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaEntryListing : EntryListingBase
    {
        internal UserAreaEntryListing(Session session, EntryListingBaseSettings settings, StoreData data, IEnumerable<EntryRecord> rows)
            : base(session, settings, data, rows)
        {
        }
    }
}
