// Stand-in for the audit service's watched folder of audit log files.
namespace AuditRemoting
{
    public class DataSource
    {
        public string Path { get; set; }
    }
}
