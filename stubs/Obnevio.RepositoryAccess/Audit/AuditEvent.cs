// Stand-in for the repository client SDK: an audit event a client reports (with its reason and comment), written to the store's audit log.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Audit
{
    public partial class AuditEvent
    {
        readonly Session m_session;

        public AuditEvent(AuditEventType eventType, ISession session)
        {
            EventType = eventType;
            m_session = Entries.Of(session);
        }

        public AuditEventType EventType { get; private set; }
        public int AuditReasonId { get; set; }
        public int EntryId { get; set; }
        public string Comment { get; set; }

        public void ReportAuditEvent()
        {
            int reasonId = AuditReasonId;
            string reason = reasonId > 0 ? m_session.Store.Read(data => data.AuditReasons.Where(r => r.Id == reasonId).Select(r => r.ReasonText).FirstOrDefault()) : null;
            m_session.Store.Audit(m_session.UserName, EventType.ToString(), EntryId, (reason == null ? "" : "[" + reason + "] ") + (Comment ?? ""));
        }
    }
}
