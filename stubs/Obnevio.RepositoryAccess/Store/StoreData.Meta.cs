// Stand-in for the repository server's database: version labels and entry links.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        /// <summary>Labels of kept versions, by "entry id/version number".</summary>
        public Dictionary<string, List<string>> VersionLabels = new Dictionary<string, List<string>>();
        /// <summary>Links between entries.</summary>
        public List<EntryLinkRecord> EntryLinks = new List<EntryLinkRecord>();
        public int NextLinkId = 1;
    }
}
