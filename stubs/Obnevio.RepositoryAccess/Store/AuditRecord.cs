// Stand-in for the repository server's audit trail: one audit event, a line of audit.log.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    internal class AuditRecord
    {
        public DateTime Time;
        public string User;
        public string Event;
        public int EntryId;
        public string Detail;
    }
}
