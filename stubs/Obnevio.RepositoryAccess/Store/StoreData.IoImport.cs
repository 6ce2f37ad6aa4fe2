// Stand-in for the repository server's database: the place an entry shows, by entry id.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public Dictionary<int, EntryGeography> Geography = new Dictionary<int, EntryGeography>();
    }
}
