// Stand-in for the repository client SDK: removing entries from a user area, its Save, and the area a listing came from.
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaInfo
    {
        public void RemoveEntry(int entryId)
        {
            m_session.Store.Write(data =>
            {
                List<int> ids;
                if (data.UserAreas.TryGetValue(Key(data), out ids))
                    ids.Remove(entryId);
            });
        }

        /// <summary>The store keeps each change of the area as it is made, so there is nothing left to write.</summary>
        public void Save()
        {
        }

        /// <summary>The area's listing; the store reads every row at once, whatever number is asked for first.</summary>
        public UserAreaEntryListing GetEntryListing(EntryListingSettings settings, int initialRows)
        {
            UserAreaEntryListing listing = GetEntryListing(settings);
            listing.UserArea = this;
            return listing;
        }
    }
}
