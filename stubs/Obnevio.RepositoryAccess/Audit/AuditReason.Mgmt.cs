// Stand-in for the repository client SDK: a trustee's own audit reasons for an event type, created, changed and deleted.
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Audit
{
    public partial class AuditReason : IAuditReason
    {
        private readonly string m_trusteeSid;
        private readonly AuditEventType m_eventType;
        private bool m_deleted;

        /// <summary>A new reason of the trustee for the event type; it is added by Save.</summary>
        public AuditReason(SecurityIdentifier trustee, AuditEventType eventType, ISession session) : this(0, session)
        {
            m_trusteeSid = trustee.Value;
            m_eventType = eventType;
        }

        internal AuditReason(AuditReasonRecord r, string trusteeSid, Session session) : this(r.Id, session)
        {
            ReasonText = r.ReasonText;
            m_trusteeSid = trusteeSid;
            m_eventType = r.EventType;
        }

        public void Delete()
        {
            m_deleted = true;
        }

        /// <summary>Adds, changes or (after Delete) removes the reason; needs the audit privilege.</summary>
        public void Save()
        {
            Session s = m_session;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.AuditAdmin) == 0)
                    throw new AccessDeniedException("Changing audit reasons needs the audit privilege.");
                if (m_deleted)
                {
                    data.AuditReasons.RemoveAll(x => x.Id == Id);
                    data.AuditReasonTrustees.Remove(Id);
                    return;
                }
                AuditReasonRecord r = data.AuditReasons.FirstOrDefault(x => x.Id == Id);
                if (r == null)
                {
                    r = new AuditReasonRecord { Id = data.AuditReasons.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, EventType = m_eventType };
                    data.AuditReasons.Add(r);
                    data.AuditReasonTrustees[r.Id] = m_trusteeSid ?? RepositoryStore.EveryoneSid;
                    Id = r.Id;
                }
                r.ReasonText = ReasonText ?? "";
            });
        }
    }
}
