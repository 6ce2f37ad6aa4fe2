// Stand-in for the repository server's database: the records management tables.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public List<RmEventRecord> RmEvents = new List<RmEventRecord>();
        public List<RmLocationRecord> RmLocations = new List<RmLocationRecord>();
        public List<RmCycleRecord> RmCycles = new List<RmCycleRecord>();
        public List<RmCutoffRecord> RmCutoffs = new List<RmCutoffRecord>();
        public List<RmScheduleRecord> RmSchedules = new List<RmScheduleRecord>();
        public List<RmFreezeRecord> RmFreezes = new List<RmFreezeRecord>();
        /// <summary>Records management properties by entry id.</summary>
        public Dictionary<int, RmEntryRecord> RmEntries = new Dictionary<int, RmEntryRecord>();
    }
}
