// Stand-in for the repository client SDK: an audit event a client reports on an entry, written to the store's audit log.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Audit
{
    /// <summary>
    /// Reported with ReportAuditEvent: the log line names the event type, and its detail holds
    /// the reason id, format, page range, watermark and comment that were set.
    /// </summary>
    public class AuditEvent
    {
        private readonly AuditEventType m_type;
        private readonly Session m_session;

        public AuditEvent(AuditEventType eventType, ISession session)
        {
            m_type = eventType;
            m_session = Store.Entries.Of(session);
            AuditReasonId = -1;
        }

        public int AuditReasonId { get; set; }

        public string Comment { get; set; }

        public string Format { get; set; }

        public PageRange PageRange { get; set; }

        public string Watermark { get; set; }

        public void ReportAuditEvent(EntryInfo entry)
        {
            List<string> detail = new List<string>();
            if (AuditReasonId >= 0)
                detail.Add("reason=" + AuditReasonId);
            if (!string.IsNullOrEmpty(Format))
                detail.Add("format=" + Format);
            if (PageRange != null)
                detail.Add("pages=" + PageRange.First + "-" + PageRange.Last);
            if (!string.IsNullOrEmpty(Watermark))
                detail.Add("watermark=" + Watermark);
            if (!string.IsNullOrEmpty(Comment))
                detail.Add("comment=" + Comment);
            m_session.Store.Audit(m_session.UserName, m_type.ToString(), entry.Id, string.Join(";", detail));
        }
    }
}
