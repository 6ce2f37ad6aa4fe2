// Stand-in for the audit service: its audit databases are created in their current form (see AuditReportDatabase), so none is ever being migrated.
namespace AuditRemoting
{
    public partial class AuditService
    {
        public bool IsMigrating(string repository)
        {
            AuditStore.Load().Find(repository);
            return false;
        }

        public bool IsMigratingSucceed(string repository)
        {
            AuditStore.Load().Find(repository);
            return true;
        }
    }
}
