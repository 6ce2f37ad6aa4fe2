/*
 * Builds one report from string options and hands back a single result file. DoWork checks the
 * connection and temp-folder options and posts a Running status. It then picks the report kind
 * from ReportMode: metadata, entry effective rights, user effective rights or user security. It
 * builds that generator and passes it this helper. The public members expose the helper's shared
 * state: the progress dictionary, the output-file map, the temp folder and the delimiter. Once the
 * generator runs, the collected files are zipped if there are several, and the result path is
 * posted with a Done status. Any exception is logged and passed to SetError, and the options are
 * cleared in every case.
 */
using System;
using System.IO ;
using System.Collections.Generic ;
using System.Linq ;
using System.Text  ;
using System.DirectoryServices.AccountManagement;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.ClientHelper;
using Obnevio.DocumentServices;
using Ionic.Zip;

namespace Obnevio.Client.ClientHelper
{

    class GenerateReportHelper : WorkerOperation
    {
        /// <summary>
        /// Maps a display name to a file path on disk; a backslash in the display name marks a
        /// folder inside the zip built in DoWork. Adding the same display name again replaces the
        /// earlier path.
        /// </summary>
        Dictionary<string, string> m_outputFiles = new Dictionary<string, string>();
        /// <summary>
        /// Opened from the serialized connection in DoWork and shared with whichever report
        /// generator runs.
        /// </summary>
        Obnevio.RepositoryAccess.Session m_session ;
        string m_tempFolder ;
        /// <summary>
        /// Tab unless the Delimiter option overrides it in DoWork.
        /// </summary>
        string m_delimiter = "\t";
        /// <summary>
        /// One dictionary is reused for every status update, so keys set earlier (MessageType,
        /// State, the last message) are sent again with each later update.
        /// </summary>
        Dictionary<string, string> m_progress = new Dictionary<string, string>();
        
        public GenerateReportHelper(string operationId) : base(operationId){}
        
        /// <summary>
        /// A negative percent or a null message leaves the previously sent value in place, so
        /// callers can update just one of the two.
        /// </summary>
        public void UpdateProgress(int percent, string message)
        {
            if (percent >= 0)
            {
                m_progress["PercentComplete"] = percent.ToString();
            }
            if (message != null)
            {
                m_progress["StatusMessage"] = message;
            }
            UpdateStatus(m_progress);
        }

        /// <summary>
        /// Records a file for the final result; DoWork zips the files when more than one is
        /// registered.
        /// </summary>
        public void AddOutputFile(string prettyName, string filePath) 
        {
            m_outputFiles[prettyName] = filePath;
        }

        public string GetTempFolder()
        {
            return m_tempFolder;
        }
        
        public string GetDelimiter()
        {
            return m_delimiter;
        }

        /// <summary>
        /// Runs the whole job: validate options, generate the selected report, then package the
        /// registered output files as the result.
        /// </summary>
        public override void DoWork()
        {
            try 
            {
                // Running is posted before any option is checked, so a job that fails validation
                // still shows Running before its error.
                m_progress["MessageType"] = "State";
                m_progress["State"] = "Running";
                UpdateStatus(m_progress);
                if (!m_options.ContainsKey("SerializedConnection"))
                    throw new Exception("Serialized connection not specified");
                m_session = Session.CreateFromSerializedLFConnectionString(m_options["SerializedConnection"]);
                // Turning off reconnection makes a dropped connection surface as an exception,
                // which the catch below reports.
                m_session.AutoReconnect = false;
                if( m_options.ContainsKey("Delimiter") )
                    m_delimiter = m_options["Delimiter"];
                if (!m_options.ContainsKey("TempFolder"))
                    throw new Exception("Temporary folder not specified");
                m_tempFolder = m_options["TempFolder"];

                List<string> headers = new List<string>();

                // The metadata report keeps this name; the security reports replace it with a
                // string-table name plus the timestamp.
                string reportBaseName = "My Report";
                // Taken once so every security report name in this run uses the same moment.
                DateTime timeStamp = DateTime.Now;
                string mode = m_options["ReportMode"];

                switch( mode )
                {
                    case "Metadata":
                        List<MetadataReport.ColumnDef> outputColumns = new List<MetadataReport.ColumnDef>();
                        string source = m_options["ReportSource"];
                        int count = int.Parse(m_options["ColumnCount"]);
                        // Column options are indexed from 0, for example Column0 and
                        // ColumnDisplayName0 up to ColumnCount minus one.
                        for( int i = 0 ; i < count ; i ++ )
                        {
                            string colName = m_options["Column" + i];
                            string colDisplayName = m_options["ColumnDisplayName" + i];
                            int ordinal = outputColumns.Count ;
                            
                            MetadataReport.ColumnDef newColumn = new MetadataReport.ColumnDef();
                            newColumn.DisplayName = colDisplayName;
                            if( m_options["ColumnIsNumeric" + i] == "1" )
                            {
                                newColumn.IsNumeric = true ;
                            }
                            // Field columns are always added; other columns carry a numeric system
                            // column code in the Column option.
                            if (m_options["ColumnType" + i] == "Field")
                            {
                                newColumn.IsField = true;
                                if (m_options["ColumnIsMultivalueField" + i] == "1")
                                {
                                    newColumn.IsMultiValue = true;
                                }
                                newColumn.ColumnSpec = new ColumnSpecifier(colName);
                                outputColumns.Add(newColumn);
                            }
                            else
                            {
                                Util.LFSOColumnType columnType = (Util.LFSOColumnType)int.Parse(colName);
                                // A system column is kept only if its code is known and maps to a
                                // repository column. For example, with ColumnCount 3 and the
                                // middle code mapping to None, only two columns reach the report
                                // and that display name is dropped.
                                if (columnType != Util.LFSOColumnType.Unknown)
                                {
                                    SystemColumn raColumnId = Util.LFSOtoRAColumn(columnType);
                                    if (raColumnId !=  SystemColumn.None)
                                    {
                                        newColumn.ColumnSpec = new ColumnSpecifier(raColumnId);
                                        outputColumns.Add(newColumn);
                                    }
                                }
                            }
                        }

                        ColumnSpecifier sortColumn = null ;
                        // Without SortColumn, or with a system code that does not map, sortColumn
                        // stays null.
                        if (m_options.ContainsKey("SortColumn"))
                        {
                            if (m_options["SortColumnType"] == "Field")
                            {
                                sortColumn = new ColumnSpecifier(m_options["SortColumn"]);
                            }
                            else
                            {
                                Util.LFSOColumnType sortColumnType = (Util.LFSOColumnType)int.Parse(m_options["SortColumn"]);
                                if (sortColumnType != Util.LFSOColumnType.Unknown)
                                {
                                    SystemColumn sortClmn = Util.LFSOtoRAColumn(sortColumnType);
                                    if (sortClmn != SystemColumn.None)
                                    {
                                        sortColumn = new ColumnSpecifier(sortClmn);
                                    }
                                }
                            }
                        }

                        bool ascending = true ;
                        if (m_options.ContainsKey("SortDirection"))
                        {
                            // Any value other than "asc" gives descending order; with no
                            // SortDirection the order is ascending.
                            ascending = (m_options["SortDirection"] == "asc");
                        }
                        string format = m_options["ReportFormat"];
                        // Any rtl value except "0" turns right-to-left on, while IncludeSubfolders
                        // needs exactly "1".
                        bool rtl = (m_options["rtl"] != "0");
                        bool includeSubfolders = (m_options["IncludeSubfolders"] == "1");

                        Search search = null;
                        if (m_options.ContainsKey("SearchGuid"))
                        {
                            search = Search.Get(new Guid(m_options["SearchGuid"]), m_session);
                        }

                        int folderID = 0 ;
                        // FolderID defaults to 0 when the option is absent.
                        if( m_options.ContainsKey("FolderID"))
                        {
                            folderID = int.Parse(m_options["FolderID"]);
                        }
                        List<int> entryIds = new List<int>() ;
                        if (m_options.ContainsKey("Entries"))
                        {
                            // Entries is a comma-separated list of integer ids, e.g. "12,40" gives
                            // [12, 40]. An empty item such as a trailing comma makes int.Parse
                            // throw, and the outer catch reports that error.
                            string[] entryIdStrings = m_options["Entries"].Split(',');
                            foreach( string entryIdString in entryIdStrings )
                            {
                                entryIds.Add( int.Parse(entryIdString));
                            }
                        }

                        // The generator gets this helper along with all the options; the report's
                        // progress and files are expected to come back through the public members
                        // above.
                        MetadataReport reportGenerator = new MetadataReport(m_session, this, outputColumns, sortColumn, ascending, folderID,
                            entryIds, search, source, format, rtl, includeSubfolders, m_options );
                        reportGenerator.GenerateReport();
                        reportBaseName = "My Report";
                        break;
                    case "EntryEffectiveRights":

                        // The trustee list is built from the TrusteeCount/TrusteeSID{i} options by
                        // GetTrustees.
                        List<GroupedTrusteeListItem> entryEffectiveRightsTrustees = GetTrustees();

                        List<Obnevio.RepositoryAccess.EntryRights> selectedRights = new List<Obnevio.RepositoryAccess.EntryRights>() ;


                        string [] entryRightsSelectedRights = m_options["SelectedRights"].Split(',') ;
                        for (int i = 0; i < entryRightsSelectedRights.Length ; i ++  )
                        {
                            // Each selected right is a numeric code cast directly to the
                            // EntryRights enum.
                            selectedRights.Add( (Obnevio.RepositoryAccess.EntryRights)int.Parse(entryRightsSelectedRights[i]));
                        }
                        string entryRightsFormat = m_options["ReportFormat"];
                        bool entryRightsRtl = (m_options["rtl"] != "0");
                    
                        string[] entryRightsStringIdList = m_options["Entries"].Split(',');
                        List<int> entryRightsEntryIdList = new List<int>();
                        foreach (string item in entryRightsStringIdList)
                        {
                            entryRightsEntryIdList.Add(int.Parse(item));
                        }
                        List<string> entryRightsGroupNamesFromRepository = new List<string> () ;

                        // The names of the selected groups are captured before ExpandGroups
                        // replaces the list, so the report still knows which groups were picked
                        // originally.
                        foreach( TrusteeListItem curItem in entryEffectiveRightsTrustees )
                        {
                            if( curItem.IsUser == false )
                            {
                                entryRightsGroupNamesFromRepository.Add(curItem.DisplayName);
                            }
                        }

                        entryEffectiveRightsTrustees = SecurityReportManager.ExpandGroups(m_session, entryEffectiveRightsTrustees);

                        EntryEffectiveRightsReport entryRightsReportHelper = new EntryEffectiveRightsReport(m_session, this, entryEffectiveRightsTrustees,
                            selectedRights, entryRightsFormat, entryRightsRtl, entryRightsEntryIdList, entryRightsGroupNamesFromRepository );
                        // A cancelled job skips generation; the result handling below is skipped
                        // too, but Done is still posted.
                        if (!m_cancel)
                            entryRightsReportHelper.GenerateReport();
                        reportBaseName = StringTable.GetString("ENTRY_RIGHTS_REPORT_FILENAME") + string.Format(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), timeStamp);
                        break;
                    case "UserEffectiveRights":

                        List<GroupedTrusteeListItem> userEffectiveRightsTrustees = GetTrustees();
                        userEffectiveRightsTrustees = SecurityReportManager.ExpandGroups(m_session, userEffectiveRightsTrustees);
                        // Expansion can leave no users (for example, only empty groups were
                        // picked), and that ends the job with an error.
                        if (userEffectiveRightsTrustees.Count == 0)
                        {
                            throw new Exception(StringTable.GetString("NO_USERS_FOUND"));
                        }

                        List<EntryRights> userSelectedRights = new List<EntryRights>() ;
                        string[] userSelectedRightsStrings = m_options["SelectedRights"].Split(',') ;
                        for (int i = 0; i < userSelectedRightsStrings.Length ; i ++  )
                        {
                            userSelectedRights.Add((EntryRights)int.Parse(userSelectedRightsStrings[i]));
                        }

                        string [] userEntryIdStrings = m_options["Entries"].Split(',') ;
                        List<int> userEntryIdList = new List<int>();
                    
                        for ( int i = 0; i < userEntryIdStrings.Length ; i ++ )
                        {
                            userEntryIdList.Add( int.Parse( userEntryIdStrings[i]));
                        }
                        bool userEffectiveRightsIncludeSubfolders = (m_options["IncludeSubfolders"] == "1");
                        string userEffectiveRightsFormat = m_options["ReportFormat"];
                        bool userEffectiveRightsRtl = (m_options["rtl"] != "0");
                    

                        UserEffectiveRightsReport userEffectiveRightsReport = new UserEffectiveRightsReport(m_session, this, userEffectiveRightsTrustees, userSelectedRights,
                            userEffectiveRightsFormat, userEffectiveRightsRtl, userEntryIdList, userEffectiveRightsIncludeSubfolders );

                        if (!m_cancel)
                            userEffectiveRightsReport.GenerateReport();
                        reportBaseName = StringTable.GetString("USER_RIGHTS_REPORT_FILENAME") + string.Format(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), timeStamp);
                        break;
                    // The user security report gets the expanded trustees, the format and the
                    // right-to-left flag.
                    case "UserSecurity":
                        headers.Add(StringTable.GetString("SECURITY_FEATURE"));
                        headers.Add(StringTable.GetString("VALUE"));
                        
                        List<GroupedTrusteeListItem> users = GetTrustees();
                        string securityFormat = m_options["ReportFormat"];
                        bool securityRtl = (m_options["rtl"] != "0");
                        users = SecurityReportManager.ExpandGroups(m_session, users);

                        

                        UserAccessReport userAccessReport = new UserAccessReport(m_session, this, users, securityFormat, securityRtl);
                        if (!m_cancel)
                        userAccessReport.GenerateReport();
                        reportBaseName = StringTable.GetString("USER_SECURITY_REPORT_FILENAME") + string.Format(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), timeStamp);
                        break;
                }
                // The result is posted only for jobs that were not cancelled.
                if (!m_cancel)
                {
                    // Several files are packed into one archive, while a single file is returned
                    // as is.
                    if (m_outputFiles.Count > 1)
                    {
                        using (ZipFile zip = new ZipFile())
                        {
                            foreach (KeyValuePair<string, string> kvp in m_outputFiles)
                            {
                                string pathInZip = kvp.Key;
                                // The text before the last backslash in the display name becomes
                                // the folder in the archive. For example, "Rights\\Users.csv"
                                // gives the folder "Rights".
                                int lastSlashPosition = pathInZip.LastIndexOf("\\");
                                string dirInZip = "";
                                if (lastSlashPosition >= 0)
                                {
                                    dirInZip = pathInZip.Substring(0, lastSlashPosition);
                                }
                                if (lastSlashPosition >= 0)
                                {
                                    pathInZip.Substring(lastSlashPosition + 1);
                                }

                                string filePath = kvp.Value;
                                // The entry's name in the archive is then set to the full
                                // display-name key.
                                zip.AddFile(filePath, dirInZip).FileName = pathInZip;
                            }

                            // A new GUID name keeps each job's archive separate within the shared
                            // temp folder.
                            string zipPath = Path.Combine(m_tempFolder, Guid.NewGuid().ToString() + ".zip");
                            zip.Save(zipPath);

                            m_progress["ResultFilePath"] = zipPath;
                        }
                    }
                    else
                    {
                        // The single registered file is returned as the result.
                        m_progress["ResultFilePath"] = m_outputFiles.First().Value;
                    }
                    m_progress["ResultFileDisplayName"] = reportBaseName;
                }
                // Done is sent from inside the try, so a failed job reports through SetError and
                // never posts Done.
                m_progress["MessageType"] = "State";
                m_progress["State"] = "Done";
                UpdateStatus(m_progress);
                
            }
            catch (Exception _e)
            {
                // Failures are logged at Informational level, so they reach the log file only when
                // the configured level allows it.
                Logger.Log(_e, Logger.LogLevel.Informational);
                SetError(_e);
            }

            // Runs after both success and failure, so the options from this job do not carry into
            // later use of the instance.
            m_options.Clear();
        }
        
        /// <summary>
        /// Reads trustee i from the TrusteeSID{i}, TrusteeIsUser{i}, TrusteeName{i} and
        /// TrusteeType{i} options for i from 0 to TrusteeCount minus one. It wraps each trustee in
        /// a list item for its directory type.
        /// </summary>
        private List<GroupedTrusteeListItem> GetTrustees()
        {
            List<GroupedTrusteeListItem> returnList = new List<GroupedTrusteeListItem>();
            if (!m_options.ContainsKey("TrusteeCount"))
                  throw new Exception("Trustees not specified");
            int trusteeCount = int.Parse(m_options["TrusteeCount"]);
            for( int i = 0 ; i < trusteeCount ; i ++ )
            {
                // After cancellation the loop stops, and the trustees read so far are returned.
                if (m_cancel)
                    break;
                string sid = m_options["TrusteeSID" + i.ToString()];
                // Any TrusteeIsUser value other than "0" counts as a user.
                bool isUser = (m_options["TrusteeIsUser" + i.ToString()] != "0");
                string name = m_options["TrusteeName" + i.ToString()];
                string type = m_options["TrusteeType" + i.ToString()];
                if( type == "LF" || type == "LFDS" )
                {
                    // The SecurityIdentifier constructor rejects a malformed SID string with an
                    // exception, which ends the job.
                    returnList.Add( new GroupedTrusteeListItem( new LFAccountInfo(){ IsUser = isUser, Sid = new System.Security.Principal.SecurityIdentifier(sid), Name = name }));
                }
                else if( type == "DOMAIN" )
                {
        		    // The trustee is looked up by SID in the current machine's domain so that its
        		    // display name, SAM account name and UPN can be filled in.
        		    using (PrincipalContext pc = new PrincipalContext(ContextType.Domain))
                    {
                        Principal principal = Principal.FindByIdentity(pc, IdentityType.Sid, sid) ;
                        if (principal == null)
                            throw new Exception("Could not resolve user '" + name + "'" );
                        returnList.Add( new GroupedTrusteeListItem( new ActiveDirectoryListEntry(){ isUser = isUser, SID = sid, Name = name, DisplayName= principal.DisplayName, LoginName = principal.SamAccountName, TrusteeID = principal.UserPrincipalName } ));
                    }
                }
                else if( type == "LDAP" )
                {
                    // LDAP trustees also need a TrusteeDistinguishedName{i} option. Trustees of
                    // any other type are skipped without error.
                    returnList.Add( new GroupedTrusteeListItem( new LFLDAPListEntry(){ IsUser = isUser, SID = sid, Name = name, DistinguishedName = m_options["TrusteeDistinguishedName" + i.ToString()] } ));
                }
            }
            return returnList ;
        }

    }
}
