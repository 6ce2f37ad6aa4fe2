// Stand-in for the repository client SDK: a listing of chosen entries (those the session may see), sorted as the settings ask.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class SingleEntryListing
    {
        public SingleEntryListing(IEnumerable<int> entryIds, EntryListingSettings settings, ISession session)
            : this(Entries.Of(session), entryIds.ToList(), settings)
        {
        }

        SingleEntryListing(Session session, List<int> entryIds, EntryListingBaseSettings settings)
            : base(session, settings, session.Store.Read(data => data), session.Store.Read(data => entryIds.Distinct().Where(id => data.Entries.ContainsKey(id) && Entries.Has(data, session, data.Entries[id], EntryRights.Browse)).Select(id => data.Entries[id]).ToList()))
        {
        }
    }
}
