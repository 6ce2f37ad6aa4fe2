// Stand-in for the repository client SDK: the audit event of starting a business process on entries.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Audit
{
    public class BusinessProcessAuditEvent
    {
        readonly BusinessProcessInfo m_process;
        readonly Session m_session;
        readonly List<EntryInfo> m_entries = new List<EntryInfo>();

        public BusinessProcessAuditEvent(BusinessProcessInfo process, ISession session)
        {
            m_process = process;
            m_session = Entries.Of(session);
        }

        public void AddEntry(EntryInfo entry)
        {
            m_entries.Add(entry);
        }

        /// <summary>Writes one "StartBusinessProcess" event a entry to the audit log.</summary>
        public void Report()
        {
            foreach (EntryInfo entry in m_entries)
                m_session.Store.Audit(m_session.UserName, "StartBusinessProcess", entry.Id, m_process.Name);
        }
    }
}
