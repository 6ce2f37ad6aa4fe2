// Stand-in for the audit service's database kinds; the SQL Server kinds are served here by PostgreSQL (see AuditDatabase).
namespace AuditRemoting
{
    public enum DBMSType
    {
        /// <summary>"SQL-E": SQL Server Express, Windows authentication, capacity-limited databases.</summary>
        SQLE,
        /// <summary>"SQL-S": SQL Server.</summary>
        SQLS,
        /// <summary>"ORACLE": reached through an Oracle ODBC driver.</summary>
        ORACLE,
    }
}
