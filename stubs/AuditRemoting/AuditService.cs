// Stand-in for the audit service (a Windows service reached by remoting): its configuration, import status and report permissions, kept in the store file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LFSO100Lib;

namespace AuditRemoting
{
    public partial class AuditService : IRemotableConfig, IReportConfig, IImportStatus
    {
        public DBMSType DbmsType
        {
            get { return AuditStore.Load().Connection.dbType; }
        }

        public ConfigInfo[] GetRepositories()
        {
            return AuditStore.Load().Repositories.Select(r => new ConfigInfo(r)).ToArray();
        }

        public List<ConfigInfo> GetAllRepositories()
        {
            return GetRepositories().ToList();
        }

        public DataSource[] GetDataSources()
        {
            return AuditStore.Load().DataSources.Select(p => new DataSource { Path = p }).ToArray();
        }

        public ConnectionInfo GetConnectionInfo()
        {
            return AuditStore.Load().Connection;
        }

        public LfdsSettings GetLfdsSettings()
        {
            return AuditStore.Load().Lfds;
        }

        /// <summary>Null settings turn the directory server off; a null password keeps the stored one.</summary>
        public void SetLfdsSettings(Uri webSts, Uri auditUrl, string database, string organization, string userName, string password)
        {
            AuditStore.Change(store =>
            {
                string keep = store.Lfds.Password;
                store.Lfds = new LfdsSettings
                {
                    WebStsUrl = webSts == null ? null : webSts.ToString(),
                    AuditUrlText = auditUrl == null ? null : auditUrl.ToString(),
                    Database = database, Organization = organization, UserName = userName,
                    Password = password ?? (userName == null ? null : keep),
                };
                return store.Lfds;
            });
        }

        public string ServiceLoggedInName()
        {
            return Environment.UserDomainName + "\\" + Environment.UserName;
        }

        public void AddRespository(string repository, string server, string userName, string password, string auditDB, bool useSSL, bool isAuditLogSource)
        {
            AuditStore.Change(store =>
            {
                if (store.Repositories.Exists(r => string.Equals(r.Info.RepositoryName, repository, StringComparison.OrdinalIgnoreCase)))
                    throw new ArgumentException("The repository " + repository + " is already configured.");
                var record = new RepositoryRecord();
                record.Info = new ObnevioInfo
                {
                    RepositoryName = repository, ServerName = server, UserName = userName, Password = password,
                    Guid = Guid.NewGuid().ToString(), AuditDBName = auditDB, UseSSL = useSSL, IsAuditLogSource = isAuditLogSource,
                };
                store.Repositories.Add(record);
                return record;
            });
        }

        public void ChangeRepository(string repository, string server, string userName, string password, string guid, string auditDB, bool useSSL, bool isAuditLogSource)
        {
            AuditStore.Change(store =>
            {
                ObnevioInfo info = store.Find(repository).Info;
                info.ServerName = server;
                info.UserName = userName;
                info.Password = password;
                info.Guid = guid;
                info.AuditDBName = auditDB;
                info.UseSSL = useSSL;
                info.IsAuditLogSource = isAuditLogSource;
                return info;
            });
        }

        public void RemoveRepository(string repository)
        {
            AuditStore.Change(store => store.Repositories.Remove(store.Find(repository)));
        }

        public void AddDataSource(string path)
        {
            if (!isDataSourceValid(path)) throw new ArgumentException("The folder " + path + " does not exist.");
            AuditStore.Change(store =>
            {
                if (!store.DataSources.Contains(path)) store.DataSources.Add(path);
                return path;
            });
        }

        public void ChangeDataSource(string oldPath, string newPath)
        {
            if (!isDataSourceValid(newPath)) throw new ArgumentException("The folder " + newPath + " does not exist.");
            AuditStore.Change(store => store.DataSources[store.DataSources.IndexOf(oldPath)] = newPath);
        }

        public void RemoveDataSource(string path)
        {
            AuditStore.Change(store => store.DataSources.Remove(path));
        }

        public bool isDataSourceValid(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        public bool isRepositoryExists(string repository, string server)
        {
            return AuditStore.Load().Repositories.Exists(r => string.Equals(r.Info.RepositoryName, repository, StringComparison.OrdinalIgnoreCase)
                && string.Equals(r.Info.ServerName ?? "", server, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Throws unless the repository server holds the repository.</summary>
        public void isRepositoryInfoValid(string server, string repository, string userName, string password, bool windowsAuth)
        {
            foreach (ILFDatabase database in new LFApplicationClass().GetAllDatabases(true))
            {
                if (string.Equals(database.Name, repository, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(((ILFServer)database.Server).Name, server, StringComparison.OrdinalIgnoreCase))
                    return;
            }
            throw new ArgumentException("The server " + server + " has no repository " + repository + ".");
        }

        /// <summary>
        /// A null user name and password keep the stored credential. With SQL Server the login is
        /// the one for all repositories, whichever repository names it (the wizard names its first).
        /// </summary>
        public void ChangeConnectionInfo(string dbType, string server, string authType, string repoName, string userName, string password, string oracleDriver)
        {
            AuditStore.Change(store =>
            {
                ConnectionInfo info = store.Connection;
                info.dbType = ParseType(dbType);
                info.server = server;
                info.authType = authType;
                info.oracleODBCDriver = oracleDriver;
                sCredential credential = info.Credential(repoName);
                if (credential == null)
                {
                    bool oracle = info.dbType == DBMSType.ORACLE;
                    credential = new sCredential { repoName = oracle ? repoName : "SQLALL" };
                    info.credentials.Insert(oracle ? info.credentials.Count : 0, credential);
                }
                if (userName != null) credential.user = userName;
                if (password != null) credential.password = password;
                return info;
            });
        }

        /// <summary>"SQL-E", "SQL-S", "ORACLE" or the DBMSType name.</summary>
        public static DBMSType ParseType(string dbType)
        {
            return (DBMSType)Enum.Parse(typeof(DBMSType), dbType.Replace("-", ""), true);
        }

        public string GetDefaultAuditDatabaseName(string repository)
        {
            return "AuditTrail_" + repository;
        }

        public List<string> GetAllEmptySQLDataBases(string repository)
        {
            AuditStore store = AuditStore.Load();
            return Unassigned(store, AuditDatabase.ListDatabases(store.Connection, null, null), repository);
        }

        public List<string> GetAllEmptySQLDataBases(string repository, string server, string databaseType, string authType, string userName, string password)
        {
            var info = new ConnectionInfo { dbType = ParseType(databaseType), server = server, authType = authType };
            return Unassigned(AuditStore.Load(), AuditDatabase.ListDatabases(info, userName ?? "", password), repository);
        }

        private static List<string> Unassigned(AuditStore store, List<string> databases, string repository)
        {
            return databases.Where(d => !store.Repositories.Exists(r => r.Info.AuditDBName == d
                && !string.Equals(r.Info.RepositoryName, repository, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        /// <summary>False when another repository keeps its audit data in that database.</summary>
        public bool IsAuditDatabaseAllowed(string database, string repository, string userName, string server, string password, string authType, string winAuth, bool alreadyConfigured)
        {
            return !AuditStore.Load().Repositories.Exists(r => string.Equals(r.Info.AuditDBName, database, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(r.Info.RepositoryName, repository, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Connects to the server with these settings; throws when that fails.</summary>
        public void VerifyConnectionInfo(string server, string userName, string password, string database, string authType, string winAuth, string oracleDriver, bool alreadyConfigured)
        {
            DBMSType type = alreadyConfigured ? DbmsType : (string.IsNullOrEmpty(oracleDriver) ? DBMSType.SQLS : DBMSType.ORACLE);
            AuditDatabase.Open(type, server, Convert.ToBoolean(winAuth) ? "winAuth" : authType, userName, password, null, oracleDriver).Dispose();
        }

        public void VerifyDatabaseServerConnectionInfo(string server, string userName, string password, string authType, string dbType, string oracleDriver)
        {
            AuditDatabase.Open(ParseType(dbType), server, authType, userName, password, null, oracleDriver).Dispose();
        }

        /// <summary>Audit databases on SQL Server Express, by repository, in percent of the Express size limit.</summary>
        public Dictionary<string, double> PercentUsedList()
        {
            var used = new Dictionary<string, double>();
            foreach (RepositoryRecord record in AuditStore.Load().Repositories)
            {
                double percent;
                if (GetPercentUsed(record.Info.RepositoryName, out percent)) used[record.Info.RepositoryName] = percent;
            }
            return used;
        }

        /// <summary>False unless the database is SQL Server Express and the repository's audit database exists.</summary>
        public bool GetPercentUsed(string repository, out double percent)
        {
            percent = 0;
            AuditStore store = AuditStore.Load();
            string database = store.Find(repository).Info.AuditDBName;
            if (store.Connection.dbType != DBMSType.SQLE || string.IsNullOrEmpty(database)) return false;
            long? size = AuditDatabase.Size(store.Connection, database);
            if (size == null) return false;
            percent = size.Value * 100.0 / AuditDatabase.ExpressCapacityBytes;
            return true;
        }

        /// <summary>
        /// One audit log file per day of the range up to today: -1 when the day is in the audit
        /// database, else 0 (waiting for the import).
        /// </summary>
        public List<LogFileInfo> GetLoadedFiles(string repository, string dateRangeId)
        {
            RepositoryRecord record = AuditStore.Load().Find(repository);
            var files = new List<LogFileInfo>();
            DateRange range = record.Ranges.Find(r => r.Id == dateRangeId);
            if (range == null) return files;
            DateTime last = range.End.Value.Date > DateTime.Today ? DateTime.Today : range.End.Value.Date;
            for (DateTime day = range.Start.Value.Date; day <= last; day = day.AddDays(1))
            {
                string id = day.ToString("yyyy-MM-dd");
                files.Add(new LogFileInfo { LogFileId = id, PercentLoaded = record.LoadedDays.Contains(id) ? -1 : 0, LogType = LogFileInfoType.Normal });
            }
            return files;
        }

        public List<TrusteeInfo> GetAllowedTrustees(string repository)
        {
            return AuditStore.Load().Find(repository).Allowed;
        }

        public List<TrusteeInfo> GetDeniedTrustees(string repository)
        {
            return AuditStore.Load().Find(repository).Denied;
        }

        /// <summary>Adds the trustee as allowed; false when it is already listed.</summary>
        public bool AddTrustee(string repository, TrusteeInfo trustee)
        {
            return AuditStore.Change(store =>
            {
                RepositoryRecord record = store.Find(repository);
                if (record.Allowed.Exists(t => t.TrusteeSid == trustee.TrusteeSid) || record.Denied.Exists(t => t.TrusteeSid == trustee.TrusteeSid))
                    return false;
                record.Allowed.Add(Copy(trustee));
                return true;
            });
        }

        public bool RemoveTrustee(string repository, TrusteeInfo trustee)
        {
            return AuditStore.Change(store =>
            {
                RepositoryRecord record = store.Find(repository);
                return record.Allowed.RemoveAll(t => t.TrusteeSid == trustee.TrusteeSid) + record.Denied.RemoveAll(t => t.TrusteeSid == trustee.TrusteeSid) > 0;
            });
        }

        public bool AllowTrustee(string repository, TrusteeInfo trustee)
        {
            return Move(repository, trustee, true);
        }

        public bool DenyTrustee(string repository, TrusteeInfo trustee)
        {
            return Move(repository, trustee, false);
        }

        private static bool Move(string repository, TrusteeInfo trustee, bool allow)
        {
            return AuditStore.Change(store =>
            {
                RepositoryRecord record = store.Find(repository);
                record.Allowed.RemoveAll(t => t.TrusteeSid == trustee.TrusteeSid);
                record.Denied.RemoveAll(t => t.TrusteeSid == trustee.TrusteeSid);
                (allow ? record.Allowed : record.Denied).Add(Copy(trustee));
                return true;
            });
        }

        private static TrusteeInfo Copy(TrusteeInfo trustee)
        {
            return new TrusteeInfo { DisplayName = trustee.DisplayName, TrusteeSid = trustee.TrusteeSid, IsUser = trustee.IsUser };
        }
    }
}
