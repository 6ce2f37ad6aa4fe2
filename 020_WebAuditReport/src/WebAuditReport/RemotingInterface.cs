/*
 * Static helpers that read audit configuration through the remoting client: the repository names
 * and the database type.
 */
using System;
using System.Collections.Generic;
using AuditRemoting;

namespace WebAuditReport
{
    public class RemotingInterface
    {
        /// <summary>
        /// Returns the names of all repositories in the report configuration, in the order the
        /// configuration returns them.
        /// </summary>
        public static List<String> GetRepositories()
        { 
            List<String> repositories = new List<string>(); 
            IReportConfig reportConfig = Client.GetReportConfiguration();
            foreach (ConfigInfo config in reportConfig.GetAllRepositories())
            {
                repositories.Add(config.LfInfo.RepositoryName);
            }
            return repositories;
        }

        /// <summary>
        /// SQL Server and SQL Server Express both count as SQL Server; each read asks the configuration
        /// again.
        /// </summary>
        public static bool DatabaseIsSQL
        {
            get
            {
                DBMSType currType = Client.GetConfiguration().DbmsType;
                return (currType == DBMSType.SQLS || currType == DBMSType.SQLE);
            }
        }

        /// <summary>
        /// Like DatabaseIsSQL, this asks the configuration again on every read.
        /// </summary>
        public static bool DatabaseIsOracle
        {
            get
            {
                DBMSType currType = Client.GetConfiguration().DbmsType;
                return currType == DBMSType.ORACLE;
            }
        }
    }
}
