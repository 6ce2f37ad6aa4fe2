// Stand-in for the repository client SDK: an audit event a client reports on an entry (with its reason, comment, and the format, pages and watermark of an export), written to the store's audit log.
using System.Collections.Generic;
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
        public string Format { get; set; }
        public PageRange PageRange { get; set; }
        public string Watermark { get; set; }

        public void ReportAuditEvent(EntryInfo entry)
        {
            EntryId = entry.Id;
            ReportAuditEvent();
        }

        public void ReportAuditEvent()
        {
            int reasonId = AuditReasonId;
            string reason = reasonId > 0 ? m_session.Store.Read(data => data.AuditReasons.Where(r => r.Id == reasonId).Select(r => r.ReasonText).FirstOrDefault()) : null;
            List<string> detail = new List<string>();
            if (!string.IsNullOrEmpty(Format))
                detail.Add("format=" + Format);
            if (PageRange != null)
                detail.Add("pages=" + PageRange.First + "-" + PageRange.Last);
            if (!string.IsNullOrEmpty(Watermark))
                detail.Add("watermark=" + Watermark);
            string export = detail.Count == 0 ? "" : " (" + string.Join(";", detail) + ")";
            m_session.Store.Audit(m_session.UserName, EventType.ToString(), EntryId, (reason == null ? "" : "[" + reason + "] ") + (Comment ?? "") + export);
        }
    }
}
