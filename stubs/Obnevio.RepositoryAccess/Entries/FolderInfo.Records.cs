// Stand-in for the repository client SDK: a folder as a record folder.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Records;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FolderInfo
    {
        public bool IsRecordFolder { get { return Session.Store.Read(data => RecordRules.Props(data, Id)?.Kind == RmEntryRecord.Folder); } }

        public RecordFolderProperties GetRFProperties()
        {
            return Session.Store.Read(data => new RecordFolderProperties(Session, RecordRules.Require(data, Id, RmEntryRecord.Folder)));
        }

        /// <summary>Makes the folder a record folder (and the documents in it records), with the defaults of its record series.</summary>
        public void SetRecordFolder()
        {
            RecordsAction("SetRecordFolder", data => RecordRules.Set(data, Session, Id, RmEntryRecord.Folder));
        }

        public void UnsetRecordFolder()
        {
            RecordsAction("UnsetRecordFolder", data => RecordRules.Unset(data, Session, Id, RmEntryRecord.Folder));
        }

        /// <summary>When the record folder would be eligible for cutoff with these event dates.</summary>
        public DateTime CalculateCutoffEligibility(Dictionary<int, DateTime> eventDates)
        {
            return Session.Store.Read(data =>
            {
                DateTime elig = RecordRules.CutoffEligibility(data, RecordRules.Require(data, Id, RmEntryRecord.Folder), eventDates);
                if (elig == default(DateTime))
                    throw new ObnevioRepositoryException("The cutoff eligibility of entry " + Id + " cannot be worked out yet.", 9049);
                return elig;
            });
        }

        /// <summary>When the record folder would be eligible for final disposition with these event dates.</summary>
        public DateTime CalculateDispositionEligibilityDate(Dictionary<int, DateTime> eventDates)
        {
            DateTime cutoff = CalculateCutoffEligibility(eventDates);
            return Session.Store.Read(data => RecordRules.FinalDispositionEligibility(data, RecordRules.Require(data, Id, RmEntryRecord.Folder), cutoff));
        }

        /// <summary>Records the transfer for the records in the folder (with a schedule of their own) that are due for it.</summary>
        public void ConfirmTransferForRecords(int transferId)
        {
            RecordsAction("ConfirmTransfer", data =>
            {
                foreach (RmEntryRecord r in RecordRules.IndependentRecords(data, Id).Where(r => RecordRules.DueTransfer(data, r)?.Id == transferId).ToList())
                    RecordRules.ConfirmTransfer(data, Session, r.EntryId, transferId);
            });
        }

        /// <summary>Whether documents made in the folder are put under version control (the folder's versioned flag).</summary>
        public bool AutoVersionChildren { get { return Record.IsVersioned; } }

        /// <summary>The folder's own filter (a search that limits what the folder shows), used when it does not inherit its parent's.</summary>
        public string FilterExpression
        {
            get { return Record.FilterExpression ?? ""; }
            set { string filter = value ?? ""; SetFilter(e => e.FilterExpression = filter); Record.FilterExpression = filter; }
        }

        public bool InheritFilter
        {
            get { return Record.InheritFilter; }
            set { bool inherit = value; SetFilter(e => e.InheritFilter = inherit); Record.InheritFilter = inherit; }
        }

        void SetFilter(Action<EntryRecord> change)
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.WMe);
                change(e);
            });
        }
    }
}
