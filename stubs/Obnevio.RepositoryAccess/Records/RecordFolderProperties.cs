// Stand-in for the repository client SDK: the records management properties of a record folder.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class RecordFolderProperties : RetainedRecordProperties, IRecordFolderProperties
    {
        internal RecordFolderProperties(Session session, RmEntryRecord rec) : base(session, rec)
        {
        }

        public IFolderInfo RecordFolder { get { return Folder.GetFolderInfo(EntryId, m_session); } }

        /// <summary>Closing (or reopening) happens at Save.</summary>
        public bool IsClosed { get { return m_rec.IsClosed; } set { m_rec.IsClosed = value; } }

        public ICutoffCriterionInfo GetCutoffCriterion()
        {
            return m_rec.CutoffCriterionId > 0 ? CutoffCriterion.GetInfo(m_rec.CutoffCriterionId, m_session) : null;
        }

        public void UnsetTriggerDate()
        {
            m_rec.TriggerDate = default(DateTime);
        }

        /// <summary>Whether a record in the folder with a schedule of its own is due for a transfer.</summary>
        public bool AreRecordsEligibleForTransfer()
        {
            return Calc((d, p) => RecordRules.IndependentRecords(d, p.EntryId).Any(r => RecordRules.DueTransfer(d, r) != null));
        }

        public bool AreRecordsEligibleForDisposition()
        {
            return GetRecordsEligibleForDisposition().Any();
        }

        /// <summary>The records in the folder with a schedule of their own that are eligible for final disposition.</summary>
        public IEnumerable<int> GetRecordsEligibleForDisposition()
        {
            return Calc((d, p) => RecordRules.IndependentRecords(d, p.EntryId)
                .Where(r => RecordRules.IsEligibleForFinalDisposition(d, r) && RecordRules.FreezesOn(d, r.EntryId).Count == 0)
                .Select(r => r.EntryId).ToList());
        }
    }
}
