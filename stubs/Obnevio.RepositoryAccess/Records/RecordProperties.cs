// Stand-in for the repository client SDK: the records management properties of a record (a document in a record folder).
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class RecordProperties : RetainedRecordProperties, IRecordProperties
    {
        internal RecordProperties(Session session, RmEntryRecord rec) : base(session, rec)
        {
        }

        public EntryInfo Record { get { return Entry.GetEntryInfo(EntryId, m_session); } }

        /// <summary>A record without a criterion of its own follows its record folder's.</summary>
        public bool IsCutoffCriterionInherited { get { return m_rec.CutoffCriterionId == 0; } }

        public DateTime LastReviewDate { get { return m_rec.LastReviewDate == default(DateTime) ? DateTime.MinValue : m_rec.LastReviewDate; } set { m_rec.LastReviewDate = value; } }

        /// <summary>The record folder the record is in.</summary>
        public FolderInfo GetRecordFolderInfo()
        {
            RmEntryRecord folder = Calc((d, p) => RecordRules.Above(d, p.EntryId, RmEntryRecord.Folder));
            if (folder == null)
                throw new ObjectNotFoundException("The record " + EntryId + " is not in a record folder.");
            return Folder.GetFolderInfo(folder.EntryId, m_session);
        }
    }
}
