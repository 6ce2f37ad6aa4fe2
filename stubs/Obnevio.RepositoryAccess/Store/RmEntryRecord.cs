// Stand-in for the repository server's database: the records management properties of a record series, record folder or record.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class RmEntryRecord
    {
        public const int Series = 1, Folder = 2, Record = 3;

        public int EntryId;
        public int Kind;
        public string Code = "";
        public string Authority = "";
        public bool IsPermanent;
        public int ReviewCycleId;
        public int ReviewInterval;
        public int ReviewUnit;
        public DateTime LastReviewDate;
        /// <summary>0 on a record means the record folder's criterion (and events) apply.</summary>
        public int CutoffCriterionId;
        /// <summary>0 on a record means the record folder's schedule applies.</summary>
        public int DispositionScheduleId;
        public DateTime FilingDate;
        public bool IsClosed;
        public DateTime ClosedDate;
        public bool IsCutoff;
        public DateTime CutoffDate;
        public int LocationId = RecordRules.HomeLocationId;
        public Dictionary<int, DateTime> EventDates = new Dictionary<int, DateTime>();
        /// <summary>The date the schedule's alternate trigger event happened (its alternate schedule then applies).</summary>
        public DateTime TriggerDate;
        public int DispositionState;
        public DateTime DispositionDate;
        /// <summary>Confirmed transfers: transfer id and date.</summary>
        public Dictionary<int, DateTime> TransferDates = new Dictionary<int, DateTime>();

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
