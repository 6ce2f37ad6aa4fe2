// Stand-in for the repository server's database: an audit reason a user picks for an audited action.
using Obnevio.RepositoryAccess.Audit;

namespace Obnevio.RepositoryAccess.Store
{
    internal class AuditReasonRecord
    {
        public int Id;
        public AuditEventType EventType;
        public string ReasonText;
    }
}
