// Stand-in for the repository client SDK: an audit reason as the administration pages change it.
namespace Obnevio.RepositoryAccess.Audit
{
    public interface IAuditReason
    {
        int Id { get; }
        string ReasonText { get; set; }
        void Save();
    }
}
