// Stand-in for the repository client SDK: the listing of a folder's entries.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FolderListing : EntryListingBase
    {
        internal FolderListing(Session session, EntryListingBaseSettings settings, StoreData data, IEnumerable<EntryRecord> rows)
            : base(session, settings, data, rows)
        {
        }
    }
}
