// Stand-in for the repository client SDK: the document version an audit event is about.
namespace Obnevio.RepositoryAccess.Audit
{
    public partial class AuditEvent
    {
        public int Version { get; set; }
    }
}
