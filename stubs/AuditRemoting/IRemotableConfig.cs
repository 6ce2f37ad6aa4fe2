// Stand-in for the audit service's configuration interface with the audit-database checks.
using System.Collections.Generic;

namespace AuditRemoting
{
    public interface IRemotableConfig : IConfig
    {
        List<string> GetAllEmptySQLDataBases(string repository);
        bool IsAuditDatabaseAllowed(string database, string repository, string userName, string server, string password, string authType, string winAuth, bool alreadyConfigured);
        void VerifyConnectionInfo(string server, string userName, string password, string database, string authType, string winAuth, string oracleDriver, bool alreadyConfigured);
    }
}
