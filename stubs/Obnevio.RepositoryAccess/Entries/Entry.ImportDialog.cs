// Stand-in for the repository client SDK: an entry's place as the server gives it back.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        /// <summary>
        /// The place kept for the entry (null when it has none). The server hands the shape back in its
        /// storage form: the 4-byte spatial reference id, then the shape as SetGeographyData gave it.
        /// </summary>
        public static EntryGeography GetGeographyData(int entryId, ISession session)
        {
            Session s = Entries.Of(session);
            EntryGeography kept = s.Store.Read(data =>
            {
                Entries.GetVisible(data, s, entryId);
                EntryGeography g;
                return data.Geography.TryGetValue(entryId, out g) ? g : null;
            });
            if (kept == null || kept.GeoObject == null)
                return kept;
            byte[] wkb = kept.GeoObject;
            bool hasSrid = (wkb[wkb[0] == 1 ? 4 : 1] & 0x20) != 0;
            byte[] srid = hasSrid ? wkb.Skip(5).Take(4).ToArray() : BitConverter.GetBytes(4326);
            return new EntryGeography { GeoObject = srid.Concat(wkb).ToArray(), Text = kept.Text };
        }
    }
}
