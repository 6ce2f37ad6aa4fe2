// Stand-in for the repository client SDK: a listing of one entry, for reading its columns.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class SingleEntryListing : EntryListingBase
    {
        public SingleEntryListing(int entryId, EntryListingBaseSettings settings, ISession session)
            : this(Entries.Of(session), entryId, settings)
        {
        }

        SingleEntryListing(Session session, int entryId, EntryListingBaseSettings settings)
            : base(session, settings, session.Store.Read(data => data), new[] { session.Store.Read(data => Entries.GetVisible(data, session, entryId)) })
        {
        }
    }
}
