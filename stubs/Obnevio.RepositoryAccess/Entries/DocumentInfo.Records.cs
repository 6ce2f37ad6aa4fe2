// Stand-in for the repository client SDK: a document as a record.
using System;
using Obnevio.RepositoryAccess.Records;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        public bool IsRecord { get { return Session.Store.Read(data => RecordRules.Props(data, Id)?.Kind == RmEntryRecord.Record); } }

        public RecordProperties GetRecordProperties()
        {
            return Session.Store.Read(data => new RecordProperties(Session, RecordRules.Require(data, Id, RmEntryRecord.Record)));
        }

        /// <summary>Makes the document (in a record folder) a record.</summary>
        public void SetRecord()
        {
            RecordsAction("SetRecord", data => RecordRules.Set(data, Session, Id, RmEntryRecord.Record));
        }

        public void UnsetRecord()
        {
            RecordsAction("UnsetRecord", data => RecordRules.Unset(data, Session, Id, RmEntryRecord.Record));
        }

        /// <summary>The next review of the vital record after a review on the date, by its record folder's review cycle or interval.</summary>
        public DateTime CalculateNextReviewDate(DateTime reviewDate)
        {
            return Session.Store.Read(data =>
            {
                RecordRules.Require(data, Id, RmEntryRecord.Record);
                DateTime next = RecordRules.NextReview(data, Id, reviewDate);
                if (next == default(DateTime))
                    throw new ObnevioRepositoryException("Entry " + Id + " is not a vital record.", 9050);
                return next;
            });
        }
    }
}
