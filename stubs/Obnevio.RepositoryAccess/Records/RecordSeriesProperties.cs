// Stand-in for the repository client SDK: the records management properties of a record series: the defaults of the record folders made in it.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class RecordSeriesProperties : RecordPropertiesBase, IRecordSeriesProperties
    {
        internal RecordSeriesProperties(Session session, RmEntryRecord rec) : base(session, rec)
        {
        }

        public string Code { get { return m_rec.Code; } set { m_rec.Code = value ?? ""; } }

        /// <summary>Saves, and gives the record folders in the series (that are not cut off or frozen) the same properties.</summary>
        public void SaveCascading()
        {
            Save();
            m_session.Store.Write(data =>
            {
                foreach (EntryRecord e in Entries.Descendants(data, EntryId).ToList())
                {
                    RmEntryRecord f = RecordRules.Props(data, e.Id);
                    if (f == null || f.Kind != RmEntryRecord.Folder || f.IsCutoff || RecordRules.FreezesOn(data, f.EntryId).Count > 0)
                        continue;
                    f.Authority = m_rec.Authority;
                    f.IsPermanent = m_rec.IsPermanent;
                    f.ReviewCycleId = m_rec.ReviewCycleId;
                    f.ReviewInterval = m_rec.ReviewInterval;
                    f.ReviewUnit = m_rec.ReviewUnit;
                    f.CutoffCriterionId = m_rec.CutoffCriterionId;
                    f.DispositionScheduleId = m_rec.DispositionScheduleId;
                }
            });
        }
    }
}
