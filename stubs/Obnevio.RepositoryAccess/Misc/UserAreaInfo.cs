// Stand-in for the repository client SDK: one user area, a list of entries kept for the session's user.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaInfo
    {
        Session m_session;
        string m_areaId;

        internal UserAreaInfo(Session session, string areaId)
        {
            m_session = session;
            m_areaId = areaId;
        }

        string Key(StoreData data)
        {
            return m_session.GetAccount(data).Sid + "|" + m_areaId.ToUpperInvariant();
        }

        public void AddEntry(int entryId)
        {
            m_session.Store.Write(data =>
            {
                Entries.GetVisible(data, m_session, entryId);
                List<int> ids;
                if (!data.UserAreas.TryGetValue(Key(data), out ids))
                    data.UserAreas[Key(data)] = ids = new List<int>();
                if (!ids.Contains(entryId))
                    ids.Add(entryId);
            });
        }

        /// <summary>Lists the area's entries that still exist and that the session may browse.</summary>
        public UserAreaEntryListing GetEntryListing(EntryListingSettings settings)
        {
            return m_session.Store.Read(data =>
            {
                List<int> ids;
                data.UserAreas.TryGetValue(Key(data), out ids);
                var rows = (ids ?? new List<int>()).Where(data.Entries.ContainsKey).Select(id => data.Entries[id])
                    .Where(e => Entries.Has(data, m_session, e, EntryRights.Browse)).ToList();
                return new UserAreaEntryListing(m_session, settings, data, rows);
            });
        }
    }
}
