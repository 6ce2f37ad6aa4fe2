// Stand-in for the audit service's kind of an imported audit log file.
namespace AuditRemoting
{
    public enum LogFileInfoType
    {
        Normal,
        Gap,
    }
}
