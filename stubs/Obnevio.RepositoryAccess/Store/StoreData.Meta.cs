// Stand-in for the repository server's database: persistent locks and version labels.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        /// <summary>Persistent locks by entry id.</summary>
        public Dictionary<int, PersistentLockRecord> PersistentLocks = new Dictionary<int, PersistentLockRecord>();
        /// <summary>Labels of kept versions, by "entry id/version number".</summary>
        public Dictionary<string, List<string>> VersionLabels = new Dictionary<string, List<string>>();
        /// <summary>Links between entries.</summary>
        public List<EntryLinkRecord> EntryLinks = new List<EntryLinkRecord>();
        public int NextLinkId = 1;
    }
}
