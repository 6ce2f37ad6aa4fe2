// Stand-in for the audit service's audit-database connection settings.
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

        /// <summary>The user of the first credential (the one for all repositories with SQL Server).</summary>
        [XmlIgnore]
        public string user
        {
            get { return credentials.Count > 0 ? credentials[0].user : ""; }
        }
    }
}
