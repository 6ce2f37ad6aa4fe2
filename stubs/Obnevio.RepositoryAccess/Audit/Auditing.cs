// Stand-in for the repository client SDK: the audit reasons a trustee holds for an event type (reasons of no trustee are Everyone's).
using System.Linq;
using System.Security.Principal;
using LfPortable.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Audit
{
    public static class Auditing
    {
        public static AuditReasonReader GetAuditReasons(SecurityIdentifier trustee, AuditEventType eventType, ISession session)
        {
            Session s = Entries.Of(session);
            string sid = trustee.Value;
            return new AuditReasonReader(s.Store.Read(data => data.AuditReasons
                .Where(r => r.EventType == eventType && OwnerOf(data, r.Id) == sid)
                .Select(r => (IAuditReason)new AuditReason(r, sid, s)).ToList()));
        }

        public static AuditReasonReader GetAuditReasons(LFSecurityIdentifier trustee, AuditEventType eventType, ISession session)
        {
            return GetAuditReasons(trustee.ConvertToIdentityReference(), eventType, session);
        }

        public static AuditReasonReader GetAuditReasons(AccountReference trustee, AuditEventType eventType, ISession session)
        {
            return GetAuditReasons(trustee.ToSecurityIdentifier(), eventType, session);
        }

        private static string OwnerOf(StoreData data, int reasonId)
        {
            string sid;
            return data.AuditReasonTrustees.TryGetValue(reasonId, out sid) ? sid : RepositoryStore.EveryoneSid;
        }
    }
}
