// Stand-in for the audit service's state of importing a date range.
namespace AuditRemoting
{
    public enum ImportStatus
    {
        Pending,
        Running,
        Finished,
        Failed,
    }
}
