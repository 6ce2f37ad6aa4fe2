// Stand-in for the repository client SDK: a freeze (legal hold): its entries, and everything in them, keep their records management state until it is lifted.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public class FreezeInfo : IFreezeInfo
    {
        private Session m_session;
        private Dictionary<int, DateTime> m_entries = new Dictionary<int, DateTime>();

        public FreezeInfo(ISession session)
        {
            m_session = Entries.Of(session);
            Reason = "";
            ExpectedEndDate = DateTime.MaxValue;
        }

        internal FreezeInfo(RmFreezeRecord r, Session session, int origin)
        {
            m_session = session;
            Load(r);
            OriginEntryId = origin;
        }

        private void Load(RmFreezeRecord r)
        {
            FreezeId = r.Id;
            Reason = r.Reason;
            ExpectedEndDate = r.ExpectedEnd;
            m_entries = new Dictionary<int, DateTime>(r.Entries);
        }

        public int FreezeId { get; private set; }
        public string Reason { get; set; }
        public DateTime ExpectedEndDate { get; set; }
        public int OriginEntryId { get; private set; }
        public DateTime FreezeDate { get { return m_entries.TryGetValue(OriginEntryId, out DateTime d) ? d : m_entries.Values.DefaultIfEmpty(DateTime.MaxValue).Min(); } }
        public IList<int> EntryIds { get { return m_entries.Keys.ToList(); } }
        public IEnumerable<FrozenEntry> FrozenEntries { get { return m_entries.Select(e => new FrozenEntry(e.Key, e.Value)).ToList(); } }

        public void AddEntries(int[] entryIds)
        {
            foreach (int id in entryIds)
                if (!m_entries.ContainsKey(id))
                    m_entries[id] = DateTime.Now;
            if (OriginEntryId == 0 && entryIds.Length > 0)
                OriginEntryId = entryIds[0];
        }

        public void DeleteEntry(int entryId)
        {
            m_entries.Remove(entryId);
        }

        public void Refresh(bool requeryForErrors)
        {
            if (FreezeId > 0)
                m_session.Store.Read(data => { Load(RecordRules.Find(data.RmFreezes, r => r.Id == FreezeId, "Freeze " + FreezeId)); return 0; });
        }

        /// <summary>Writes the freeze; one left without entries is lifted.</summary>
        public void Save()
        {
            FreezeId = m_session.Store.Write(data => Freeze.Write(data, m_session, FreezeId, Reason, ExpectedEndDate, m_entries));
        }
    }
}
