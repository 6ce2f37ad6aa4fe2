// Stand-in for the audit service's remote configuration interface.
using System;
using System.Collections.Generic;

namespace AuditRemoting
{
    public partial interface IConfig
    {
        DBMSType DbmsType { get; }
        ConfigInfo[] GetRepositories();
        DataSource[] GetDataSources();
        ConnectionInfo GetConnectionInfo();
        LfdsSettings GetLfdsSettings();
        void SetLfdsSettings(Uri webSts, Uri auditUrl, string database, string organization, string userName, string password);
        string ServiceLoggedInName();
        Dictionary<string, double> PercentUsedList();
        void AddRespository(string repository, string server, string userName, string password, string auditDB, bool useSSL, bool isAuditLogSource);
        void ChangeRepository(string repository, string server, string userName, string password, string guid, string auditDB, bool useSSL, bool isAuditLogSource);
        void RemoveRepository(string repository);
        void AddDataSource(string path);
        void ChangeDataSource(string oldPath, string newPath);
        void RemoveDataSource(string path);
        void ChangeConnectionInfo(string dbType, string server, string authType, string repoName, string userName, string password, string oracleDriver);
        string GetDefaultAuditDatabaseName(string repository);
        List<string> GetAllEmptySQLDataBases(string repository, string server, string databaseType, string authType, string userName, string password);
        bool isDataSourceValid(string path);
        bool isRepositoryExists(string repository, string server);
        void isRepositoryInfoValid(string server, string repository, string userName, string password, bool windowsAuth);
        void VerifyDatabaseServerConnectionInfo(string server, string userName, string password, string authType, string dbType, string oracleDriver);
    }
}
