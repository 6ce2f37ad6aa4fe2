// Stand-in for the audit service's kinds of report column.
namespace AuditRemoting
{
    public enum DataFieldType
    {
        NULL,
        NUMERIC,
        STRING,
        DATETIME,
        BOOLEAN,
        BINARY,
        BINFLAGS,
        TRUSTEE,
    }
}
