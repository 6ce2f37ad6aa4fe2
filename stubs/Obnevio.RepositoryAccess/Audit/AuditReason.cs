// Stand-in for the repository client SDK: an audit reason of the repository.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Audit
{
    public partial class AuditReason
    {
        private readonly Session m_session;

        public AuditReason(int id, ISession session)
        {
            Id = id;
            m_session = Entries.Of(session);
        }

        public int Id { get; private set; }
        public string ReasonText { get; set; }

        /// <summary>Reads the reason from the repository.</summary>
        public void Refresh(bool force)
        {
            int id = Id;
            AuditReasonRecord r = m_session.Store.Read(data => data.AuditReasons.FirstOrDefault(x => x.Id == id));
            if (r == null)
                throw new ObjectNotFoundException("Audit reason " + id + " not found.");
            ReasonText = r.ReasonText;
        }
    }
}
