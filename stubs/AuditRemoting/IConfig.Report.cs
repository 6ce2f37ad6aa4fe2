// Stand-in for the audit service's configuration interface: the audit-database migration state the report site asks for.
namespace AuditRemoting
{
    public partial interface IConfig
    {
        bool IsMigrating(string repository);
        bool IsMigratingSucceed(string repository);
    }
}
