// Stand-in for the repository client SDK: the records management actions on an entry (record folder or record).
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Records;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>Whether the entry is in a record series.</summary>
        public bool InRecordSeries { get { return m_session.Store.Read(data => RecordRules.Above(data, Id, RmEntryRecord.Series) != null); } }

        internal void RecordsAction(string auditEvent, Action<StoreData> action)
        {
            m_session.Store.Write(action);
            m_session.Store.Audit(m_session.UserName, auditEvent, Id, m_path);
        }

        /// <summary>Cuts off the record folder or record, which must be eligible for cutoff.</summary>
        public void Cutoff()
        {
            RecordsAction("Cutoff", data => RecordRules.Cutoff(data, m_session, Id));
        }

        public void UnCutoff()
        {
            RecordsAction("UnCutoff", data => RecordRules.UnCutoff(data, m_session, Id));
        }

        /// <summary>Records the transfer of the entry's schedule, which must be due.</summary>
        public void ConfirmTransfer(int transferId)
        {
            RecordsAction("ConfirmTransfer", data => RecordRules.ConfirmTransfer(data, m_session, Id, transferId));
        }

        /// <summary>Carries out the entry's final disposition, which must be due.</summary>
        public void ConfirmFinalDisposition()
        {
            int id = Id;
            bool removed = false;
            RecordsAction("ConfirmFinalDisposition", data => removed = RecordRules.ConfirmFinalDisposition(data, m_session, id));
            if (removed && System.IO.Directory.Exists(m_session.Store.ContentFolder(id)))
                System.IO.Directory.Delete(m_session.Store.ContentFolder(id), true);
        }

        /// <summary>When each transfer of the schedule would be due if the entry were cut off on the date.</summary>
        public TransferDate[] CalculateTransferDates(DateTime cutoffDate)
        {
            return m_session.Store.Read(data => RecordRules.TransferDue(data, Props(data), cutoffDate)
                .Select(t => new TransferDate(t.Key.Id, t.Value, false)).ToArray());
        }

        /// <summary>When the transfer of the schedule is due.</summary>
        public DateTime CalculateTransferEligibility(int transferId)
        {
            return m_session.Store.Read(data =>
            {
                RmEntryRecord p = Props(data);
                DateTime? cutoff = RecordRules.IsCutoff(data, p) ? (DateTime?)null : RecordRules.CutoffEligibility(data, p);
                var due = RecordRules.TransferDue(data, p, cutoff == default(DateTime) ? null : cutoff).FirstOrDefault(t => t.Key.Id == transferId);
                if (due.Key == null)
                    throw new ObjectNotFoundException("Transfer " + transferId + " is not due for entry " + Id + ".");
                return due.Value;
            });
        }

        /// <summary>When the entry would be eligible for final disposition if it were cut off on the date.</summary>
        public DateTime CalculateDispositionEligibilityDate(DateTime cutoffDate)
        {
            return m_session.Store.Read(data => RecordRules.FinalDispositionEligibility(data, Props(data), cutoffDate));
        }

        internal RmEntryRecord Props(StoreData data)
        {
            RmEntryRecord p = RecordRules.Props(data, Id);
            if (p == null || p.Kind == RmEntryRecord.Series)
                throw new ObnevioRepositoryException("Entry " + Id + " is not a record folder or record.", 9030);
            return p;
        }

        /// <summary>The owner's name: the account that created the entry.</summary>
        public string Owner { get { return m_session.Store.Read(data => Entries.AccountName(data, Record.CreatorSid)); } }

        /// <summary>Whether the entry's text is indexed for searching: some page has text.</summary>
        public bool IsIndexed { get { return Record.Pages.Any(p => p.HasText); } }
    }
}
