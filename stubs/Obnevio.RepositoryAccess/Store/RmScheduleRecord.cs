// Stand-in for the repository server's database: a disposition (retention) schedule with its transfers.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class RmScheduleRecord
    {
        public int Id;
        public string Name;
        public string Description = "";
        /// <summary>Months kept at the records' own location after cutoff, before the first transfer.</summary>
        public int RetentionMonths;
        public int FinalDisposition;
        public int DispositionAction;
        public int FinalLocationId;
        public int AltEventId;
        public int AltScheduleId;
        public List<RmTransferRecord> Transfers = new List<RmTransferRecord>();
    }
}
