/*
 * Runs a script-callable web service that the configuration UI uses to manage the audit
 * repositories held by the remoting configuration from Client.GetConfiguration(): their reportable
 * date ranges, trustee permissions, audit database choices and new-repository wizard data. Each
 * method fetches the configuration or report-configuration object anew, finds a repository by
 * exact name in GetRepositories(), and calls into it; the service keeps no state of its own
 * between calls. Date-range methods look a range up by its Id string across all repositories and
 * act on the first match. AddRepositoryWizardData chains the others: it adds the repository, then
 * its date ranges through AddSearchableData, then trustees and data sources. It collects failures
 * into a semicolon-separated message string, except for date-range failures, which it rethrows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using AuditCommon;
using AuditRemoting;
using System.Xml.Serialization;
using System.IO;
using LFSO100Lib;
using System.Net.Sockets;
using ComponentArt.Web.UI;
using System.Web.Script.Serialization;
using System.Web.Script.Services;

namespace WebAuditConfig
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [ScriptService]
    public class ConfigurationService : System.Web.Services.WebService
    {
        /// <summary>
        /// Method to get the searchable data.
        /// </summary>
        /// <returns> DateRange array.</returns>
        [WebMethod]
        public DateRange[] ListSearchableData(string reposName) 
        {
            // Finds the repository by exact, case-sensitive name and returns its ranges; returns
            // null, not an empty array, when no repository matches.
            IConfig config = Client.GetConfiguration();
            ConfigInfo[] list = config.GetRepositories();

            foreach (ConfigInfo ci in list)
            {
                if (ci.LfInfo.RepositoryName == reposName)
                {
                   return ci.GetDateRanges();
                }
            }

            return null;
        }

        /// <summary>
        /// Throws an exception to the UI code.
        /// </summary>
        private void ThrowApplyChangesError() 
        {
            // The message is the localized ERROR_APPLYING_CHANGES text from the global "Strings"
            // resources; the callers' catch blocks log it and rethrow, so it reaches the UI.
            throw new Exception(HttpContext.GetGlobalResourceObject("Strings", "ERROR_APPLYING_CHANGES") as string);
        }

        /// <summary>
        /// Creates a new date range and adds it to the list of 
        /// reportable date ranges.
        /// </summary>
        /// <param name="type">Type of the date range.</param>
        /// <param name="parameters">Name of the repository followed by the range bounds.</param>
        /// <returns>The ID of the new date range, or an empty string.</returns>
        [WebMethod]
        public string AddSearchableData(RangeType type, object[] parameters) 
        {
            // Any exception, including a bad cast or parse of an entry in parameters, is logged
            // through ErrorPage.Log and rethrown to the caller.
            try
            {
                if (type == RangeType.ABSOLUTE)
                {
                    // ABSOLUTE expects exactly [repository name, start DateTime, end DateTime];
                    // any other count returns "" without touching the configuration.
                    if (parameters.Length != 3) return "";

                    string reposName = (string) parameters[0]; 
                    // ToLocalTime treats Utc and Unspecified values as UTC and converts them to
                    // server local time; values already marked Local are left as they are.
                    DateTime start = ((DateTime)parameters[1]).ToLocalTime();
                    DateTime end = ((DateTime)parameters[2]).ToLocalTime();

                    IConfig config = Client.GetConfiguration();
                    ConfigInfo[] list = config.GetRepositories();

                    foreach (ConfigInfo ci in list)
                    {
                        if (ci.LfInfo.RepositoryName == reposName)
                        {
                            // A repository with no audit database name first gets the default name
                            // from GetDefaultAuditDatabaseName; all its other settings are passed
                            // back to ChangeRepository unchanged.
                            if (String.IsNullOrEmpty(ci.LfInfo.AuditDBName))
                            {
                                ObnevioInfo Info = ci.LfInfo;

                                Client.GetConfiguration().ChangeRepository(Info.RepositoryName, Info.ServerName,
                                   Info.UserName, Info.Password, Info.Guid, Client.GetConfiguration().GetDefaultAuditDatabaseName(Info.RepositoryName), Info.UseSSL, Info.IsAuditLogSource);
                            }

                            // The two-argument constructor is given no Id, so the Id returned
                            // below is read from the new range.
                            DateRange range = new DateRange(new AbsoluteDate(start), new AbsoluteDate(end));

                            // A false result becomes an exception, so the caller never receives an
                            // Id for a range that was not stored.
                            if (!ci.AddDateRange(range))
                            {
                                ThrowApplyChangesError();
                            }
                            return range.Id;
                        }
                    }
                }
                else if (type == RangeType.BYAGE)
                {
                    // BYAGE also requires three entries, but only the name and parameters[1] are
                    // read; parameters[1] must be a string holding a whole number of days, and
                    // other text throws FormatException, which is logged and rethrown.
                    if (parameters.Length != 3) return "";

                    string reposName = (string)parameters[0];
                    int numDays = Int32.Parse(parameters[1] as string);

                    IConfig config = Client.GetConfiguration();
                    ConfigInfo[] list = config.GetRepositories();

                    foreach (ConfigInfo ci in list)
                    {
                        if (ci.LfInfo.RepositoryName == reposName)
                        {
                            if (ci.LfInfo.AuditDBName == null || ci.LfInfo.AuditDBName == String.Empty)
                            {
                                ObnevioInfo Info = ci.LfInfo;

                                Client.GetConfiguration().ChangeRepository(Info.RepositoryName, Info.ServerName,
                                   Info.UserName, Info.Password, Info.Guid, Client.GetConfiguration().GetDefaultAuditDatabaseName(Info.RepositoryName), Info.UseSSL, Info.IsAuditLogSource);
                            }
                            // Example: numDays 30 gives a start offset of -30 days and an end
                            // offset of 0 days.
                            RelativeDate start = new RelativeDate(TimeSpan.FromDays(-numDays));
                            RelativeDate end = new RelativeDate(TimeSpan.FromDays(0));

                            DateRange range = new DateRange(start, end);

                            if (!ci.AddDateRange(range))
                            {
                                ThrowApplyChangesError();
                            }
                            return range.Id;
                        }
                    }
                }

                // Reached when the type is neither ABSOLUTE nor BYAGE, or when no repository has
                // the given name.
                return "";
            }
            catch (Exception ex)
            {
                ErrorPage.Log(ex);
                throw;
            }
        }


        /// <summary>
        /// Removes the date range with the given ID from the list of 
        /// reportable date ranges.
        /// </summary>
        /// <param name="idString">Date range ID string.</param>
        /// <returns>A boolean value if successfully removed</returns>
        [WebMethod]
        public bool RemoveSearchableData(string idString) 
        {
            try
            {
                IConfig config = Client.GetConfiguration();
                ConfigInfo[] list = config.GetRepositories();

                // Scans every repository's ranges for the Id; only the first match is deleted, and
                // false means no repository holds that Id.
                foreach (ConfigInfo ci in list)
                {
                    DateRange[] ranges = ci.GetDateRanges();

                    foreach (DateRange range in ranges)
                    {
                        if (range.Id == idString)
                        {
                            ci.DeleteDateRange(idString);
                            return true;
                        }
                    }
                }

                return false;              
            }
            catch (Exception ex)
            {
                ErrorPage.Log(ex);
                throw;
            }
        }


        /// <summary>
        /// Updates the date range parameters that was passed in.
        /// </summary>
        /// <param name="idString">Date range ID string.</param>
        /// <param name="type">Type of the date range.</param>
        /// <param name="parameters">The new range bounds.</param>
        /// <returns>A boolean value if successfully updated</returns>
        [WebMethod]
        public bool ReplaceSearchableData(string idString, RangeType type, object[] parameters) 
        {
            // Exactly two entries are required: for ABSOLUTE the start and end DateTime, for BYAGE
            // the day count as a string in parameters[0]. This check runs before the try, so a
            // wrong count returns false without logging.
            if (parameters.Length != 2) return false;

            try
            {
                IConfig config = Client.GetConfiguration();
                ConfigInfo[] list = config.GetRepositories();


                foreach (ConfigInfo ci in list)
                {
                    DateRange[] ranges = ci.GetDateRanges();

                    foreach (DateRange range in ranges)
                    {
                        if (range.Id == idString)
                        {
                            //Create new date range of same id
                            DateRange newrange = null;

                            if (type == RangeType.ABSOLUTE)
                            {

                                // Same local-time conversion as in AddSearchableData.
                                DateTime startDate = ((DateTime)parameters[0]).ToLocalTime();
                                DateTime endDate = ((DateTime)parameters[1]).ToLocalTime();

                                AbsoluteDate start = new AbsoluteDate(startDate);
                                AbsoluteDate end = new AbsoluteDate(endDate);
                                newrange = new DateRange(range.Id, start, end);
                            }
                            else if (type == RangeType.BYAGE)
                            {
                                // Same day-count rule as in AddSearchableData: -numDays to 0 days.
                                int numDays = Int32.Parse(parameters[0] as string);

                                RelativeDate start = new RelativeDate(TimeSpan.FromDays(-numDays));
                                RelativeDate end = new RelativeDate(TimeSpan.FromDays(0));

                                newrange = new DateRange(range.Id, start, end);
                            }

                            ci.ChangeDateRange(idString, newrange);
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                ErrorPage.Log(ex);
                throw;
            }
        }

        [WebMethod]
        public bool AddTrusteesPerm(string reposName, TrusteeInfo[] trustees)
        {
            // Every trustee is attempted even after a failure; &= makes the result true only if
            // all AddTrustee calls returned true, and an empty array returns true.
            bool success = true;
            IReportConfig config = Client.GetReportConfiguration();

            foreach (TrusteeInfo trustee in trustees)
            {
                success &= config.AddTrustee(reposName, trustee);
            }

            return success;
        }

        [WebMethod]
        public bool RemoveTrusteePerm(string reposName, TrusteeInfo trustee)
        {
            // This method and the next two pass straight through to IReportConfig and return its
            // boolean result unchanged.
            IReportConfig config = Client.GetReportConfiguration();
            return config.RemoveTrustee(reposName, trustee);
        }

        [WebMethod]
        public bool AllowTrusteePerm(string reposName, TrusteeInfo trustee)
        {
            IReportConfig config = Client.GetReportConfiguration();
            return config.AllowTrustee(reposName, trustee);
        }

        [WebMethod]
        public bool DenyTrusteePerm(string reposName, TrusteeInfo trustee)
        {
            IReportConfig config = Client.GetReportConfiguration();
            return config.DenyTrustee(reposName, trustee);
        }


        [WebMethod]
        public string[] GetAvailableAuditDBConfigured(string repo)
        {
            // Uses the one-argument overload through IRemotableConfig, unlike GetAvailableAuditDB,
            // which passes explicit server and login details; the list is copied into an array for
            // the service response.
            List<String> list = ((IRemotableConfig)Client.GetConfiguration()).GetAllEmptySQLDataBases(repo);
            string[] stringList = new string[list.Count];
           
            list.CopyTo(stringList);

             return stringList;
        }

        [WebMethod]
        public string[] GetAvailableAuditDB(string repo, string server, string databaseType, string authType, string userName, string pwd)
        {
            // Lists empty SQL databases using the server, database type and login supplied by the
            // caller.
            List<String> list = Client.GetConfiguration().GetAllEmptySQLDataBases(repo, server, databaseType, authType, userName, pwd);
            string[] stringList = new string[list.Count];
            list.CopyTo(stringList);
            return stringList;
        }

        [WebMethod]
        public bool IsDataSourceValid(string path)
        {
            return Client.GetConfiguration().isDataSourceValid(path);
        }

        [WebMethod]
        public bool isFirst()
        {
            IConfig config = Client.GetConfiguration();
            // True only when no repository is configured yet.
            return (config.GetRepositories().Length == 0);
        }

        [WebMethod]
        public bool isSQL()
        {
            IConfig config = Client.GetConfiguration();
            // Both SQLE and SQLS count as SQL.
            return (config.DbmsType == DBMSType.SQLE || config.DbmsType == DBMSType.SQLS);
        }

        [WebMethod]
        public bool isOracle()
        {
            IConfig config = Client.GetConfiguration();
            return (config.DbmsType == DBMSType.ORACLE);
        }

        [WebMethod]
        public string AddRepositoryWizardData(RepositoryWizardInfo repositoryWizardInfo)   
        {
            // ret collects failure messages, each followed by ";"; if it is still empty at the
            // end, the method returns CONFIGURATION_SUCCESSFUL instead.
            string ret = "";

            IConfig config = Client.GetConfiguration();
            WizardRepositoryInfo repoInfo = repositoryWizardInfo.RepositoryInfo;
            IList<WizardFolderInfo> folders =  repositoryWizardInfo.Folders;
            WizardDatabaseConfigurationInfo dbInfo = null; 
            WizardSearchableDataInfo[] ranges = null;
            WizardPermissionInfo[] permissions = null;

            // A null or whitespace-only repository name skips every step and reports
            // NO_CONFIGURATION_ERROR.
            if (repoInfo.Repository != null && !(repoInfo.Repository.Trim() == String.Empty))
            {
                try{
                dbInfo = repositoryWizardInfo.DatabaseInfo;
                ranges = repositoryWizardInfo.DateRanges;
                permissions = repositoryWizardInfo.Permissions;

                // An empty ranges or permissions array throws an ArgumentException whose message
                // is a resource key. The catch below appends it to ret before the repository is
                // added; later steps still run, but their empty loops add nothing, and folders are
                // still tried.
                if (ranges.Length == 0)
                {
                    String range = "AT_LEAST_ONE_DATE_RANGE";
                    throw new ArgumentException(range);
                }

                if (permissions.Length == 0)
                {
                    String perm = "AT_LEAST_ONE_PERMISSION";
                    throw new ArgumentException(perm);
                }

                config.AddRespository(repoInfo.Repository, repoInfo.Server, repoInfo.UserName, repoInfo.Password, dbInfo.AuditDB,
                                      repoInfo.UseSSL, repoInfo.IsAuditSource);

                // Connection info is written only for the first repository or for an Oracle
                // database, and the repository name is passed along with the database login.
                if (dbInfo.IsFirst || dbInfo.DBType == "ORACLE")
                {
                    config.ChangeConnectionInfo(dbInfo.DBType, dbInfo.Server, dbInfo.DBAuthType, repoInfo.Repository,
                                                dbInfo.UserName, dbInfo.Password, dbInfo.OracleDriver);
                }
               
                foreach (ConfigInfo info in config.GetRepositories())
                {
                    if (info.LfInfo.RepositoryName.Equals(repoInfo.Repository, StringComparison.InvariantCultureIgnoreCase) && info.LfInfo.ServerName.Equals(repoInfo.Server, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ObnevioInfo currInfo = info.LfInfo;
                        break;
                    }
                }
                }
                catch (Exception e)
                {
                    ErrorPage.Log(e);
                    ret = ret + e.Message + ";";
                }

                // Each wizard range goes through AddSearchableData as [name, StartTime, EndTime];
                // the first failure removes the just-added repository and rethrows, so the caller
                // gets an exception instead of a message string.
                try
                {
                    if (ranges != null)
                    {
                        for (int i = 0; i < ranges.Length; i++)
                        {
                            object[] param = new object[3];
                            param[0] = repoInfo.Repository;
                            param[1] = ranges[i].StartTime;
                            param[2] = ranges[i].EndTime;

                            this.AddSearchableData((RangeType)ranges[i].Type, param);
                        }
                    }
                }
                catch (Exception ex)
                {
                    config.RemoveRepository(repoInfo.Repository);
                    ErrorPage.Log(ex);
                    throw;
                }

                try
                {
                // A trustee failure appends one message and skips the remaining trustees, while
                // each folder below is tried on its own so one bad path does not stop the rest.
                try
                {
                    IReportConfig repConfig = Client.GetReportConfiguration();
                    if (permissions != null)
                    {
                        for (int i = 0; i < permissions.Length; i++)
                        {
                            // Each trustee is added and then explicitly allowed or denied
                            // according to isAllowed.
                            repConfig.AddTrustee(repoInfo.Repository, permissions[i]);
                            if (permissions[i].isAllowed)
                                repConfig.AllowTrustee(repoInfo.Repository, permissions[i]);
                            else
                                repConfig.DenyTrustee(repoInfo.Repository, permissions[i]);
                        }

                    }
                }
                catch (Exception ex)
                {
                    ErrorPage.Log(ex);
                    ret = ret + ex.Message + ";";
                }

                if (repositoryWizardInfo.Folders != null)
                {
                    for (int i = 0; i < repositoryWizardInfo.Folders.Length; i++)
                    {
                        try
                        {
                            config.AddDataSource(repositoryWizardInfo.Folders[i].Path);
                        }
                        catch (Exception ex)
                        {
                            ErrorPage.Log(ex);
                            ret = ret + ex.Message + ";";
                        }
                    }
                }
                }
            catch (Exception ex) 
            {
                ErrorPage.Log(ex);
                ret = ret + ex.Message + ";";
            }
            }
            else
            {
                String repoNameException = "NO_CONFIGURATION_ERROR";
                ErrorPage.Log(new ArgumentException(repoNameException));
                ret = ret + repoNameException + ";";
            }

            if (ret != String.Empty) 
            {
                return ret;
            }

            return "CONFIGURATION_SUCCESSFUL";     
        }


        [WebMethod]
        public RepositoryServerInfo[] GetRepositoryAndServer()
        {
            // Enumerates all databases from LFApplicationClass via GetAllDatabases(true), skips
            // null entries, and records each database name with its server's name.
            ILFApplication application = new LFApplicationClass();
            List<RepositoryServerInfo> list = new List<RepositoryServerInfo>();
            ILFCollection databases = application.GetAllDatabases(true);

            foreach (ILFDatabase db in databases)
            {
                if (db != null)
                {
                    list.Add(new RepositoryServerInfo(db.Name, ((ILFServer)db.Server).Name));
                }
            }

            // Sort order: null entries first, then by Repository, then by Server, both with
            // string.CompareTo. Example: ("A","s2") comes before ("B","s1"), and ("A","s1") before
            // ("A","s2").
            list.Sort(delegate(RepositoryServerInfo x, RepositoryServerInfo y)
            {   
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    else
                        return -1;
                }
                
                if (y == null)
                {
                    return 1;
                }
               
                int retval = x.Repository.CompareTo(y.Repository);
 
                if (retval != 0)
                {
                    return retval;
                }
                else
                {
                    return x.Server.CompareTo(y.Server);
                }
            });

            return list.ToArray();
        }

        [WebMethod] 
        public bool IsRepositoryExists(string repo, string server) 
        {
            // Null arguments are replaced by empty strings before the existence check.
            return Client.GetConfiguration().isRepositoryExists(repo == null? "" : repo, 
                server == null? "": server);
        }
    }
}
