// Stand-in for the audit service's view of one configured repository and its date ranges.
using System;

namespace AuditRemoting
{
    public class ConfigInfo
    {
        private readonly RepositoryRecord m_record;

        public ConfigInfo(RepositoryRecord record)
        {
            m_record = record;
        }

        public ObnevioInfo LfInfo
        {
            get { return m_record.Info; }
        }

        public DateRange[] GetDateRanges()
        {
            return m_record.Ranges.ToArray();
        }

        /// <summary>False when the repository is no longer configured.</summary>
        public bool AddDateRange(DateRange range)
        {
            return AuditStore.Change(store =>
            {
                RepositoryRecord record = store.Repositories.Find(r => r.Info.RepositoryName == LfInfo.RepositoryName);
                if (record == null) return false;
                record.Ranges.Add(range);
                return true;
            });
        }

        public void DeleteDateRange(string id)
        {
            AuditStore.Change(store => store.Find(LfInfo.RepositoryName).Ranges.RemoveAll(r => r.Id == id));
        }

        public void ChangeDateRange(string id, DateRange range)
        {
            AuditStore.Change(store =>
            {
                var ranges = store.Find(LfInfo.RepositoryName).Ranges;
                int index = ranges.FindIndex(r => r.Id == id);
                if (index < 0 || range == null) throw new ArgumentException("No date range " + id);
                ranges[index] = range;
                return index;
            });
        }
    }
}
