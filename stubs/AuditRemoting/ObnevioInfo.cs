// Stand-in for the audit service's record of one audited repository.
namespace AuditRemoting
{
    public class ObnevioInfo
    {
        public string RepositoryName { get; set; }
        public string ServerName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Guid { get; set; }
        public string AuditDBName { get; set; }
        public bool UseSSL { get; set; }
        public bool IsAuditLogSource { get; set; }
    }
}
