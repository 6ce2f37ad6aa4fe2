// Stand-in for the audit service's audit-database connection settings.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AuditRemoting
{
    public class ConnectionInfo
    {
        public DBMSType dbType = DBMSType.SQLE;
        /// <summary>Database server: "host" or "host,port".</summary>
        public string server = "";
        /// <summary>"winAuth" (the service's own account) or "dbAuth" (the credentials below).</summary>
        public string authType = "winAuth";
        public string oracleODBCDriver = "";
        public List<sCredential> credentials = new List<sCredential>();

        /// <summary>The user of the SQL Server login, the one for all repositories.</summary>
        [XmlIgnore]
        public string user
        {
            get { sCredential credential = Credential(null); return credential == null ? "" : credential.user; }
        }

        /// <summary>
        /// The login for a repository's audit database: with SQL Server one for all repositories
        /// ("SQLALL", first in the list), with Oracle the repository's own; null when none is stored.
        /// </summary>
        public sCredential Credential(string repository)
        {
            string name = dbType == DBMSType.ORACLE ? repository : "SQLALL";
            return credentials.Find(c => string.Equals(c.repoName, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
