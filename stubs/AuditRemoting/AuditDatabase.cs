// Stand-in for the audit service's database access: the SQL Server kinds run on a PostgreSQL server (Npgsql), Oracle through its ODBC driver.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Odbc;
using Npgsql;

namespace AuditRemoting
{
    public static class AuditDatabase
    {
        /// <summary>The database size limit of SQL Server Express (SQL-E): 10 GB.</summary>
        public const double ExpressCapacityBytes = 10.0 * 1024 * 1024 * 1024;

        /// <summary>
        /// Opens a connection to a database of the configured server with the configured login
        /// for the repository (with SQL Server, the one for all repositories).
        /// </summary>
        public static DbConnection Open(ConnectionInfo info, string database, string repository = null)
        {
            sCredential credential = info.Credential(repository) ?? new sCredential();
            return Open(info.dbType, info.server, info.authType, credential.user, credential.password, database, info.oracleODBCDriver);
        }

        public static DbConnection Open(DBMSType type, string server, string authType, string user, string password, string database, string oracleDriver)
        {
            DbConnection connection;
            if (type == DBMSType.ORACLE)
            {
                connection = new OdbcConnection(string.Format("Driver={{{0}}};Dbq={1};Uid={2};Pwd={3}", oracleDriver, server, user, password));
            }
            else
            {
                // "host,port" as SQL Server writes it; Windows authentication is the service's own account.
                string[] hostPort = (server ?? "").Split(',', ':');
                var builder = new NpgsqlConnectionStringBuilder { Host = hostPort[0], Database = database ?? "postgres" };
                if (hostPort.Length > 1) builder.Port = int.Parse(hostPort[1]);
                if (authType == "dbAuth")
                {
                    builder.Username = user;
                    builder.Password = password;
                }
                else
                {
                    builder.Username = Environment.UserName;
                }
                connection = new NpgsqlConnection(builder.ConnectionString);
            }
            connection.Open();
            return connection;
        }

        /// <summary>The user databases of the server (Oracle has one database per server).</summary>
        public static List<string> ListDatabases(ConnectionInfo info, string user, string password)
        {
            var names = new List<string>();
            if (info.dbType == DBMSType.ORACLE) return names;
            using (DbConnection connection = user == null ? Open(info, null) : Open(info.dbType, info.server, info.authType, user, password, null, info.oracleODBCDriver))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT datname FROM pg_database WHERE NOT datistemplate AND datname <> 'postgres' ORDER BY datname";
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read()) names.Add(reader.GetString(0));
                }
            }
            return names;
        }

        /// <summary>The size of a database in bytes, or null when the server has no such database.</summary>
        public static long? Size(ConnectionInfo info, string database)
        {
            using (DbConnection connection = Open(info, null))
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT pg_database_size(datname) FROM pg_database WHERE datname = @name";
                DbParameter name = command.CreateParameter();
                name.ParameterName = "name";
                name.Value = database;
                command.Parameters.Add(name);
                object size = command.ExecuteScalar();
                return size == null ? (long?)null : Convert.ToInt64(size);
            }
        }
    }
}
