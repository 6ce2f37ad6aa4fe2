/*
 * Serves web methods that read and change a signed-in user's per-repository settings. These cover
 * layout and column choices, recent documents, folders, searches and restores, watermarks, import
 * profiles, toolsets, session tracing, and the DocuSign and ArcGIS credentials. Each web method
 * traces the call, resolves the repository or its user-settings object from the session by
 * repository name, acts on it, and rethrows any exception through ErrorHandler.Standardize.
 * Settings are written either through the settings indexer with bracketed keys such as
 * "[Section]Name" or by reflection on the settings object's public properties; where this class
 * writes to the settings object itself, it then calls Update. Two methods also write files under
 * the temp directory, a settings backup and a debug report, each named by a fresh token that is
 * returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.IO;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using System.Xml;
using System.Text;
using System.Reflection;
using Microsoft.Win32;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.UserSettings;
using System.Linq;
using DocusignIntegration;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Implements IReadOnlySessionState, so ASP.NET gives the handler read access to session state
    /// without taking the session write lock; EnableSessionTracing keys its tracing on that
    /// session's ID.
    /// </summary>
    public class UserSettingsService : BaseWAIHttpHandler, IReadOnlySessionState, Contracts.WebAccess.IUserSettingsService
    {
        /// <summary>
        /// Stores value under "[WebAccess]Layout-" plus setting, so setting "TreeWidth" lands in
        /// "[WebAccess]Layout-TreeWidth"; returns true once Update returns, and any failure
        /// surfaces as a standardized exception rather than as false.
        /// </summary>
        [WAWebMethod]
        public bool RecordLayoutSetting(string repoName, string setting, string value)
        {
            // Every web method in this class starts by tracing the call with a null argument
            // before any other work.
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WAUserSettings userSettings = ConnectionManager.GetSettingsHelper(WASession, repoName);
                userSettings["[WebAccess]Layout-" + setting] = value;
                userSettings.Update();
                return true;
            }
            catch (Exception ex)
            {
                // Standardize turns the exception into the form passed back to the caller, and
                // that result is thrown in place of the original.
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Writes value verbatim to "[Settings]FolderListStyle" with no check of its content;
        /// returns true or throws a standardized error.
        /// </summary>
        [WAWebMethod]
        public bool SetFolderListStyle(string repoName, string value)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WAUserSettings userSettings = ConnectionManager.GetSettingsHelper(WASession, repoName);
                userSettings["[Settings]FolderListStyle"] = value;
                userSettings.Update();
                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Reads one attribute by its full stored name and hands the string back unchanged.
        /// </summary>
        [WAWebMethod]
        public string GetAttributeValue(string repoName, string attributeName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                //retrieves the attribute on demand, allowing possible changes with multiple instances of WAI (ex. hiddendialogs)
                return ConnectionManager.GetSettingsHelper(WASession, repoName).GetUserAttribute(attributeName, false);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
        
        /// <summary>
        /// Removes the attributes BlackListGenerator names for this repository, clears the saved
        /// column layouts and saves once. Returns a token naming an XML backup of the removed
        /// values, or an empty string when CatalystMode is on and no backup is written.
        /// </summary>
        [WAWebMethod]
        public string ResetUserAttribute(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                var wai = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                var userSettings = wai.SettingsCache.GetUserSettings(wai, true);

                // The list is computed once and used twice, first for the backup and then for
                // removal, so the backup holds exactly the attributes that get removed.
                ICollection<string> blacklist = userSettings.BlackListGenerator(repoName);
                Token resetToken = null;
                // CatalystMode is read from appSettings with false as the default, so a missing
                // entry still writes the backup; only a true value skips it.
                if (!StringUtil.GetBooleanValue(ConfigurationManager.AppSettings["CatalystMode"], false))
                {
                    resetToken = TokenFactory.NextToken();
                    // File.Create overwrites a file of the same name and throws if the
                    // XMLSettingsBackup folder does not exist; the using block disposes the stream
                    // even when writing throws.
                    using (FileStream fs = File.Create(Path.Combine(WAConfigHelper.GetTempDirectoryPath() + @"\XMLSettingsBackup", resetToken.ToString() + ".xml")))
                    {
                        // A null encoding makes XmlTextWriter write UTF-8 and omit the encoding
                        // attribute from the XML declaration.
                        XmlTextWriter backupinfo = new XmlTextWriter(fs, null);
                        backupinfo.WriteStartDocument();
                        backupinfo.WriteStartElement("Properties");
                        // Each name becomes <Attribute><Name>…</Name><Data>…</Data></Attribute>
                        // inside <Properties>, recording the value it held before the reset.
                        foreach (string s in blacklist)
                        {
                            string value = userSettings.GetUserAttribute(s, false);

                            backupinfo.WriteStartElement("Attribute");
                            backupinfo.WriteElementString("Name", s);
                            backupinfo.WriteElementString("Data", value);
                            backupinfo.WriteEndElement();
                        }
                        backupinfo.WriteEndElement();
                        backupinfo.WriteEndDocument();
                        // Close flushes the writer and closes the underlying stream before the
                        // using block disposes it.
                        backupinfo.Close();
                    }
                }
                // Removal runs only after the backup is closed, so a failure while writing the
                // backup throws before any setting is touched.
                foreach (string s in blacklist)
                {
                    userSettings.RemoveAttribute(s);
                }

                // Column layouts saved by SaveColumnLayout go through NewColumnDisplayManager
                // rather than the attribute list, so the reset clears them there before the single
                // Update.
                wai.NewColumnDisplayManager.Clear();
                
                userSettings.Update();

                // An empty string tells the caller no backup exists; otherwise the token
                // identifies the backup file.
                return resetToken == null ? "" : resetToken.ToString();
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// Writes an empty string to each settings key given by the values of
        /// GetHiddenDialogMapping, then saves once; the mapping's keys play no part.
        /// </summary>
        [WAWebMethod]
        public void ResetConfirmationDialogs(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WAUserSettings userSettings = ConnectionManager.GetSettingsHelper(WASession, repoName);
                foreach (KeyValuePair<string, string> pair in WAUserSettings.GetHiddenDialogMapping())
                {
                    userSettings[pair.Value] = "";
                }
                userSettings.Update();
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// GetRecentDocuments and GetRecentFolders both delegate to GetRecentEntries and differ
        /// only in the EntryType they pass.
        /// </summary>
        [WAWebMethod]
        public EntrySuggestion[] GetRecentDocuments(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                return GetRecentEntries(ConnectionManager.GetRepositoryHelper(WASession, repoName), EntryType.Document);
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        [WAWebMethod]
        public EntrySuggestion[] GetRecentFolders(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                return GetRecentEntries(ConnectionManager.GetRepositoryHelper(WASession, repoName), EntryType.Folder);
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// Builds up to the user's limit of recent suggestions in two passes. The first reads the
        /// RecentEntryBuffer newest first. If the limit is not yet met, the second reads the stored
        /// recent list, sorted by descending Id, and skips ids already added. Example: with limit
        /// 10 and 4 live buffered entries, the stored listing is asked for 6 rows and contributes
        /// those not already among the 4.
        /// </summary>
        public static EntrySuggestion[] GetRecentEntries(WARepository repo, EntryType eType)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
            // recentEntrySet is the stored list, read only in the second pass.
            UserAreaInfo recentEntrySet = (eType == EntryType.Folder) ? repo.RecentFolders : repo.RecentDocuments;
            //maybe it is not a good idea to modify this limit
            int numEntriesRequested = (eType == EntryType.Folder) ? userSettings.RecentFolderLimit : userSettings.RecentDocumentLimit;
            // Each buffered entryId is looked up live, so an entry whose lookup returns null or
            // throws is left out.
            List<RecentEntryInfo> keys = (eType == EntryType.Folder) ? repo.RecentEntryBuffer.GetRecentFolderBuffer() : repo.RecentEntryBuffer.GetRecentDocumentBuffer();
            List<EntrySuggestion> suggestions = new List<EntrySuggestion>();
            //go to the most recent item first
            for (int i = keys.Count - 1; i >= 0; i--)
            {
                // A lookup that throws is skipped without counting against the limit, so one bad
                // id does not stop the rest of the buffer from being read.
                try
                {
                    EntryInfo info = Entry.TryGetEntryInfo(keys[i].entryId, repo.Session);
                    if (info != null)
                    {
                        suggestions.Add(new EntrySuggestion()
                        {
                            EntryId = info.Id,
                            FullPath = info.Path
                        });
                        // Only entries that resolve count; the counter now holds how many more
                        // suggestions are still wanted.
                        numEntriesRequested--;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                // Stops once the limit is reached: with limit 5, five resolved entries end the
                // loop even if older buffered ones remain.
                if (numEntriesRequested == 0)
                {
                    break;
                }
            }

            //buffer is all filled up
            if (numEntriesRequested == 0)
            {
                // The buffer alone met the limit, so the stored list is neither read nor trimmed.
                return suggestions.ToArray();
            }

            // The listing reads only id, parent path and name, sorted by Id descending so rows
            // with higher Ids come first.
            EntryListingSettings options = new EntryListingSettings();
            options.AddColumn(SystemColumn.EntryId);
            options.AddColumn(SystemColumn.PathToParent);
            options.AddColumn(SystemColumn.Name);
            options.SortColumn = new ColumnSpecifier(SystemColumn.Id);
            options.SortDirection = SortDirection.Descending;

            // numEntriesRequested is now the remaining count, e.g. 6 when the limit was 10 and the
            // buffer supplied 4; it is passed to GetEntryListing and caps the loop, and the using
            // block disposes the listing after the trim.
            using (UserAreaEntryListing listing = recentEntrySet.GetEntryListing(options, numEntriesRequested))
            {
                // Listing rows are 1-based; Math.Min guards against a listing with fewer rows than
                // wanted.
                for (int i = 1; i <= Math.Min(listing.RowCount, numEntriesRequested); i++)
                {
                    bool add = true;
                    int id = (int)listing.GetDatum(i, SystemColumn.EntryId);
                    // The scan over suggestions gathered so far keeps an entry found in both the
                    // buffer and the stored list from appearing twice.
                    foreach (EntrySuggestion suggestion in suggestions)
                    {
                        if (suggestion.EntryId == id)
                        {
                            add = false;
                        }
                    }
                    if (add)
                    {
                        // The full path is rebuilt from parent path and name joined by a
                        // backslash, then passed through EntryPath.Normalize.
                        suggestions.Add(new EntrySuggestion()
                        {
                            FullPath = EntryPath.Normalize(listing.GetDatumAsString(i, SystemColumn.PathToParent) + @"\" + listing.GetDatumAsString(i, SystemColumn.Name)),
                            EntryId = id
                        });
                    }
                }

                //if the buffer is 2x as full as the requested size, we remove items
                //because i = 1 to Count is more efficient than i = 1 to requested, we do this after
                if (listing.RowCount > numEntriesRequested * 2)
                {
                    //get ids
                    List<int> ids = new List<int>();
                    // Collects the ids of rows past the remaining count, not the full limit: with
                    // 6 remaining and 20 rows, rows 7 through 20 are removed.
                    for (int i = numEntriesRequested + 1; i <= listing.RowCount; i++)
                    {
                        ids.Add((int)listing.GetDatum(i, SystemColumn.EntryId));
                    }

                    foreach (int id in ids)
                    {
                        listing.UserArea.RemoveEntry(id);
                    }

                    // The removals are followed by a single Save on the user area.
                    listing.UserArea.Save();
                }
            }
            return suggestions.ToArray();
        }

        /// <summary>
        /// Passes the repository to RecentRestoreHelper and returns its list as an array.
        /// </summary>
        [WAWebMethod]
        public RecentRestore[] GetRecentRestores(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                return RecentRestoreHelper.GetRecentRestores(ConnectionManager.GetRepositoryHelper(WASession, repoName)).ToArray();
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// requested is handed to RecentSearchBuffer.GetRecentSearches unchanged.
        /// </summary>
        [WAWebMethod]
        public RecentSearch[] GetRecentSearches(string repoName, int requested)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                return ConnectionManager.GetRepositoryHelper(WASession, repoName).RecentSearchBuffer.GetRecentSearches(requested).ToArray();
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// The four watermark methods resolve the repository and pass their arguments straight to
        /// WatermarkDefinition; index and stringDef arrive as strings and are interpreted there.
        /// </summary>
        [WAWebMethod]
        public WatermarkDefinition[] GetOptionalWatermarks(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                return WatermarkDefinition.GetOptionalWatermarks(ConnectionManager.GetRepositoryHelper(WASession, repoName)).ToArray();
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        [WAWebMethod]
        public void AddOptionalWatermark(string repoName, string stringDef)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WatermarkDefinition.AddOptionalWatermark(ConnectionManager.GetRepositoryHelper(WASession, repoName), stringDef);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void EditOptionalWatermark(string repoName, string index, string stringDef)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WatermarkDefinition.EditOptionalWatermark(ConnectionManager.GetRepositoryHelper(WASession, repoName), index, stringDef);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void DeleteOptionalWatermark(string repoName, string index)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WatermarkDefinition.DeleteOptionalWatermark(ConnectionManager.GetRepositoryHelper(WASession, repoName), index);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Turns client column descriptions into NewXmlColumnInstance entries and drops any it
        /// cannot map. In recycle-bin mode a name must parse as a RecycleBinColumn. Otherwise a
        /// column flagged systemCol must parse as a SystemColumn, and failing that a positive
        /// fieldId must resolve to a non-empty field name. Example: {name:"Name", systemCol:true}
        /// gives a System column; {systemCol:false, fieldId:12} gives a Field column named after
        /// field 12, or nothing if the cache has no name.
        /// </summary>
        private static List<NewXmlColumnInstance> NewConvert(ListingColumn[] inColumns, WARepository repo, bool isRecycleBin = false)
        {
            List<NewXmlColumnInstance> outColumns = new List<NewXmlColumnInstance>();
            foreach (ListingColumn col in inColumns)
            {
                if (isRecycleBin)
                {
                    RecycleBinColumn recycleBinCol;
                    // Enum.TryParse here matches member names case-sensitively and also accepts
                    // numeric strings, so "3" parses too.
                    if (Enum.TryParse(col.name, out recycleBinCol))
                    {
                        NewXmlColumnInstance vcol = new NewXmlColumnInstance(NewXmlColumnType.RecycleBin, ColumnHelper.Encode(recycleBinCol), col.width);
                        outColumns.Add(vcol);
                    }
                }
                else
                {
                    SystemColumn sysCol;
                    // A system column whose name does not parse falls through to the fieldId check
                    // instead of being dropped outright.
                    if (col.systemCol && Enum.TryParse(col.name, out sysCol))
                    {
                        NewXmlColumnInstance vcol = new NewXmlColumnInstance(NewXmlColumnType.System,
                            ColumnHelper.Encode(sysCol),
                            col.width);
                        outColumns.Add(vcol);
                    }
                    else if (col.fieldId > 0)
                    {
                        // Field columns are stored by field name, not id, so the field must still
                        // resolve to a name when the layout is saved.
                        string fieldName = repo.FieldCache.GetFieldName(repo, col.fieldId);
                        if (!String.IsNullOrEmpty(fieldName))
                        {
                            NewXmlColumnInstance vcol = new NewXmlColumnInstance(NewXmlColumnType.Field, fieldName, col.width);
                            outColumns.Add(vcol);
                        }
                    }
                }
            }
            return outColumns;
        }

        /// <summary>
        /// Update user's saved columns
        /// </summary>
        /// <param name="entryId"> folder id if positive; -1 for the recycle bin, other negative values for the special listings </param>
        /// <param name="subview"> if browsing records, otherwise emtpy string </param>
        /// <param name="columns"></param>
        [WAWebMethod]
        public void SaveColumnLayout(string repoName, int entryId, string subview, ListingColumn[] columns)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = WASession.ConnectionManager.GetRepositoryByName(repoName, false);

                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);

                // The recycle-bin mapping is chosen only for entryId -1; every other listing maps
                // system and field columns.
                List<NewXmlColumnInstance> cols = NewConvert(columns, repo, entryId == -1);

                // Positive ids are folders. With ColumnsDifferentForEachFolder, each folder gets
                // its own key, e.g. folder 42 is stored under "42"; otherwise all folders share
                // "allfolders".
                if (entryId > 0)
                {
                    if (userSettingsObj.ColumnsDifferentForEachFolder)
                    {
                        repo.NewColumnDisplayManager.SetColumns(entryId.ToString(), cols);
                    }
                    else
                    {
                        repo.NewColumnDisplayManager.SetColumns("allfolders", cols);
                    }
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // search
                else if (entryId == -2)
                {
                    repo.NewColumnDisplayManager.SetColumns("search", cols);
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // recycle bin
                else if (entryId == -1)
                {
                    repo.NewColumnDisplayManager.SetColumns("recyclebin", cols);
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // recent
                else if (entryId == -4)
                {
                    repo.NewColumnDisplayManager.SetColumns("recent", cols);
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // docsinuse
                else if (entryId == -5)
                {
                    repo.NewColumnDisplayManager.SetColumns("docsinuse", cols);
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // starred
                else if (entryId == -6)
                {
                    repo.NewColumnDisplayManager.SetColumns("starred", cols);
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // Records
                else if (entryId == -7 
                    && (Listings.ParseRecordsSubview(subview) != Listings.RecordsSubview.RecordsInUse))  
                {
                    // For records, the subview string itself is the storage key, except the
                    // RecordsInUse subview, which is not saved. Ids not matched above, such as -3,
                    // 0, or -7 with RecordsInUse, save nothing and return without error.
                    repo.NewColumnDisplayManager.SetColumns(subview, cols);
                    repo.NewColumnDisplayManager.SaveColumnDisplay();
                }
                // Records View Versions, Use the default listing columns

            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// Applies a name-to-value map to the user's settings and saves once; a null map is a no-op
        /// that still returns true. Unknown names make the private overload throw before Update, so
        /// this call does not reach Update in that case.
        /// </summary>
        [WAWebMethod]
        public bool SaveUserSettings(string repoName, Dictionary<string, Object> obj)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                if (obj != null)
                {
                    WAUserSettings userSettingsObj = ConnectionManager.GetSettingsHelper(WASession, repoName);
                    SaveUserSettings(repoName, obj, userSettingsObj);
                    userSettingsObj.Update();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Matches each key first against a public property of the settings object by exact name,
        /// then against the bracketed "[Section]Name" raw-key form, and otherwise records it as
        /// unknown. Values are coerced for int and enum properties, and a failed coercion skips
        /// that key silently. Unknown names are reported together only after all other keys are
        /// applied.
        /// </summary>
        private static void SaveUserSettings(string repoName, Dictionary<string, object> obj, WAUserSettings userSettingsObj)
        {
            Type obType = userSettingsObj.GetType();
            List<string> nonexistentProperties = new List<string>();

            foreach (KeyValuePair<string, object> val in obj)
            {
                PropertyInfo pi = null;
                pi = obType.GetProperty(val.Key);
                if (pi != null)
                {
                    object value = val.Value;
                    Type type = pi.PropertyType;
                    // Numeric strings are converted, e.g. "25" becomes 25; a string such as "abc"
                    // skips this key without error.
                    if (pi.PropertyType == typeof(int) && val.Value.GetType() == typeof(string))
                    {
                        int converted = 0;
                        if (!Int32.TryParse((string)val.Value, out converted))
                        {
                            continue; // int pi could not convert from string
                        }
                        value = converted;
                    }
                    else if (pi.PropertyType == typeof(Int32) && val.Value.GetType() == typeof(decimal))
                    {
                        Logger.LogMessage(Logger.LogLevel.Critical, "SaveUserSettings: User setting {0} expected integer, got decimal", val.Key);
                        // Decimals are floored after the Critical log entry, e.g. 7.9 becomes 7
                        // and -1.5 becomes -2.
                        value = (int)Math.Floor((decimal)val.Value);
                    }
                    else if (type.IsEnum)
                    {
                        // Enum values arrive as a number or a numeric string; a string is parsed
                        // as an int, so a member name such as "Grid" fails and the key is skipped.
                        if (val.Value.GetType() == typeof(string))
                        {
                            int allor = 0;
                            if (!Int32.TryParse((string)val.Value, out allor))
                            {
                                continue;// enum pi could not convert from string
                            }
                            value = allor;
                        }
                        // Only values equal to a declared member pass; 2 is kept only if some
                        // member has value 2, and Enum.Parse then turns its text back into the
                        // enum type.
                        if (!Enum.IsDefined(type, value))
                        {
                            continue; // enum value is not a defined value
                        }
                        value = Enum.Parse(type, value.ToString());
                    }
                    try
                    {
                        // A setter that throws is logged and skipped, so one bad value does not
                        // stop the remaining keys.
                        pi.SetValue(userSettingsObj, value, null);
                    }
                    catch (Exception exception)
                    {
                        Logger.LogMessage(Logger.LogLevel.Critical, "SaveUserSettings: Error saving {0}: {1}", val.Key, exception.Message);
                    }
                }
                else if (val.Key.StartsWith("[") && val.Key.Contains("]"))
                {
                    // Support a special {Key: value} format to set internal-only
                    // or other attributes not exposed through the UserSettings API
                    userSettingsObj[val.Key] = val.Value != null ? val.Value.ToString() : null;
                }
                else
                {
                    // Names that are neither properties nor bracketed keys are gathered here and
                    // reported after the loop.
                    nonexistentProperties.Add(val.Key);
                }
            }
            if (nonexistentProperties.Count > 0)
            {
                // This exception will get standardized and passed back to the caller
                string propnames = string.Join(", ", nonexistentProperties.Select(s => "'" + s + "'").ToArray());
                // The message lists each unknown name quoted and comma-separated, e.g. 'Foo',
                // 'Bar'; by then the known keys have already been written to the settings object.
                throw new Exception(string.Format("Attempt to set nonexistent user settings properties: {0}", propnames));
            }
        }

        /// <summary>
        /// Clears the named settings and saves. Returns, for each name that is a public property of
        /// the settings object, the value that property reports after the clear; bracketed raw keys
        /// are cleared but not echoed back. A null list returns an empty map without touching
        /// settings.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> UnsetUserSettings(string repoName, string[] settingNames)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                Dictionary<string, object> outputVal = new Dictionary<string, object>();
                if (settingNames == null)
                {
                    return outputVal;
                }

                WARepository repoHelper = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                // The cached everyone attributes are dropped before the settings object is
                // fetched, so the values read back after Update do not come from that cached copy.
                repoHelper.SettingsCache.ClearEveryoneAttributes(repoHelper.Name);
                WAUserSettings userSettingsObj = repoHelper.SettingsCache.GetUserSettings(repoHelper, true);

                UnsetUserSettings(repoName, settingNames, userSettingsObj);

                userSettingsObj.Update();
                Type t = userSettingsObj.GetType();
                foreach (string s in settingNames)
                {
                    PropertyInfo pi = null;
                    pi = t.GetProperty(s);
                    if (pi != null)
                    {
                        outputVal[s] = pi.GetValue(userSettingsObj);
                    }
                }
                return outputVal;
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// Bracketed names are cleared as given. Other names must be keys of GetAttributeMapping,
        /// which maps each to the stored key that is set to null. Unknown names are collected and
        /// thrown together after the others are cleared, so the public method's Update is skipped.
        /// </summary>
        private static void UnsetUserSettings(string repoName, string[] settingNames, WAUserSettings userSettingsObj)
        {
            List<string> nonexistentProperties = new List<string>();

            foreach (string s in settingNames)
            {
                if (s.StartsWith("[") && s.Contains("]"))
                {
                    userSettingsObj[s] = null;
                }
                else
                {
                    var knownSettings = WAUserSettings.GetAttributeMapping();
                    if (knownSettings.ContainsKey(s))
                    {
                        userSettingsObj[knownSettings[s]] = null;
                    }
                    else
                    {
                        nonexistentProperties.Add(s);
                    }
                }
            }
            if (nonexistentProperties.Count > 0)
            {
                string propnames = string.Join(", ", nonexistentProperties.Select(s => "'" + s + "'").ToArray());
                throw new Exception(string.Format("Attempt to unset nonexistent user settings properties: {0}", propnames));
            }
        }

        /// <summary>
        /// Get client-safe settings
        /// </summary>
        /// <param name="repoName"></param>
        /// <returns>JSON-encoded {Setting: Value}</returns>
        [WAWebMethod]
        public string GetClientUserSettings(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // Serialization is done by GetJsonRepresentation; this method adds no filtering of
                // its own.
                return ConnectionManager.GetSettingsHelper(WASession, repoName).GetJsonRepresentation();
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// Removes the attributes BlackListGenerator names while keeping the quick bars, then
        /// returns the settings as JSON as they stand after Update.
        /// </summary>
        [WAWebMethod]
        public string ResetUserSettings(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WAUserSettings userSettingsObj = ConnectionManager.GetSettingsHelper(WASession, repoName);
                XmlDocument quickBarsDoc = userSettingsObj.GetXmlAttribute("WebAccess", "QuickBars");
                // A user with no saved QuickBars gets the default from ~/Config/QuickBars.xml, so
                // after a reset the user holds an explicit copy of that default.
                if (quickBarsDoc == null)
                {
                    quickBarsDoc = new XmlDocument();
                    // MapPath resolves against the web application root; a missing file throws
                    // here, before any attribute is removed.
                    quickBarsDoc.Load(context.Server.MapPath("~/Config/QuickBars.xml"));
                }
                // The settings a reset clears are removed, and the quick bars read above are
                // written back, so they outlast the reset; WaitToUpdate is off again for Update.
                userSettingsObj.WaitToUpdate = true;
                foreach (string s in userSettingsObj.BlackListGenerator(repoName))
                {
                    userSettingsObj.RemoveAttribute(s);
                }
                userSettingsObj.SetXmlAttribute("WebAccess", "QuickBars", quickBarsDoc.OuterXml);
                userSettingsObj.WaitToUpdate = false;
                userSettingsObj.Update();
                return userSettingsObj.GetJsonRepresentation();
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <param name="userAttributeKey">Key (without the [HiddenDialogs] prefix) to be marked as do-not-ask </param>
        [WAWebMethod]
        public bool MarkAsDoNotAsk(string repoName, string confirmType, string userAttributeKey)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                // Builds the hidden-dialog key, e.g. key "DeleteEntry" gives
                // "[HiddenDialogs]DeleteEntry", and stores "6" under it.
                string userSettingName = String.Format("[{0}]{1}", "HiddenDialogs", userAttributeKey);
                WAUserSettings userSettingsObj = ConnectionManager.GetSettingsHelper(WASession, repoName);

                userSettingsObj[userSettingName] = "6";

                userSettingsObj.Update();
                return true;
            }
            catch (Exception exception)
            {
                throw ErrorHandler.Standardize(exception);
            }
        }

        /// <summary>
        /// Turns per-session tracing on at logLevel, or off with 0, for the current ASP.NET
        /// session, and returns the trace id Logger holds for that session. Throws before any
        /// change when Logger does not allow session tracing.
        /// </summary>
        [WAWebMethod]
        public string EnableSessionTracing(string repoName, int logLevel, string lastTraceId)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                if (!Logger.AllowSessionTracing())
                    throw new Exception("Session tracing not allowed");
                if (logLevel == 0)
                    Logger.LogMessage(Logger.LogLevel.Critical, "Disabling session logging for session " + StringUtil.SafeSessionId(context.Session.SessionID));
                var wai = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                Logger.EnableSessionTracing(context.Session.SessionID, (Logger.LogLevel) logLevel, wai);
                if (logLevel > 0)
                {
                    string previousTraceIdLog = "";
                    if (!string.IsNullOrEmpty(lastTraceId))
                        previousTraceIdLog = string.Format(", Last trace id: {0}", lastTraceId);
                    Logger.LogMessage(Logger.LogLevel.Critical, "Enabled session logging for session {0}, Repository {1}, Username {2}, Log Level {3}{4}", 
                            StringUtil.SafeSessionId(context.Session.SessionID), wai.Name, wai.SessionAdapter.UserName, ((Logger.LogLevel)logLevel).ToString(), previousTraceIdLog);
                }
                return Logger.GetSessionTraceID(context.Session.SessionID);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }

        }

        /// <summary>
        /// Checks the credentials through the repository's DocuSign proxy. Only on success does it
        /// store the email, the account's user name and a hash tying them to the user's SID, then
        /// set the proxy's SOBO defaults from them and call EnsureConnection. Returns false without
        /// changing settings when validation fails. The password is used only in the two proxy
        /// calls and is not stored in settings.
        /// </summary>
        [WAWebMethod]
        public bool ValidateAndSaveDocuSignEmail(string repoName, string email, string password)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                DSProxy ds = repo.DocuSignProxy;
                bool isSuccessful = ds.ValidateCredentials(email, password);
                
                if (isSuccessful)
                {
                    WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
                    userSettingsObj.DocuSignEmail = email;

                    string userName = ds.GetDocuSignUserNameByEmail(email, password);
                    userSettingsObj.DocuSignUserName = userName;

                    string hashable = email + userName + repo.TrusteeInfo.Sid;
                    userSettingsObj.DocuSignEmailHash = "SHA256-" + StringUtil.GenerateSHAHash(hashable);

                    userSettingsObj.Update();

                    //update SOBO default DocuSign user
                    ds.SOBOEmail = userSettingsObj.DocuSignEmail;
                    // Settings are saved before the proxy is touched, and the proxy's SOBO values
                    // are read back from the just-updated settings object.
                    ds.SOBOUserName = userSettingsObj.DocuSignUserName;
                    ds.EnsureConnection();
                }

                return isSuccessful;

            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// The import-profile methods hand the repository, the session and their arguments to
        /// ImportProfile helpers; GetImportProfiles passes the user's settings instead of the
        /// session.
        /// </summary>
        [WAWebMethod]
        public void SaveImportProfile(string repoName, ImportProfileItem profile)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                ImportProfile.SaveImportProfileHelper(ConnectionManager.GetRepositoryHelper(WASession, repoName), WASession, profile);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void EditImportProfile(string repoName, ImportProfileItem profile, ImportProfileItem newProfile)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                ImportProfile.EditImportProfileHelper(ConnectionManager.GetRepositoryHelper(WASession, repoName), WASession, profile, newProfile);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public List<ImportProfileItem> GetImportProfiles(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);

                return ImportProfile.GetImportProfiles(repo, userSettingsObj);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void DeleteImportProfile(string repoName, string profileName, ObjectOwnerType type, string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                ImportProfile.RemoveImportProfileHelper(ConnectionManager.GetRepositoryHelper(WASession, repoName), WASession, profileName, type, groupSids);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Saves the user's own exposed toolsets when given. For repository admins only, it also
        /// saves the everyone-level toolsets and the sets whose rearranging is disabled. Everyone
        /// data from non-admin callers is ignored rather than rejected. Returns the resulting
        /// ToolsetSettings.
        /// </summary>
        [WAWebMethod]
        public ToolsetSettings SaveExposedToolsets(string repoName, Dictionary<string, Tool[]> exposedToolsets, Dictionary<string, Tool[]> everyoneExposedToolsets, List<string> disableRearrangeSets)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
                WATools tools = repo.WATools;

                if (exposedToolsets != null)
                {
                    // Keys must parse as ToolType (case-sensitive names or numeric strings); an
                    // unknown key throws before UpdateExposedToolsets runs, and two keys naming
                    // the same member, such as its name and its number, make ToDictionary throw.
                    tools.UpdateExposedToolsets(exposedToolsets.ToDictionary(p => (ToolType)Enum.Parse(typeof(ToolType), p.Key), p => p.Value), userSettingsObj);
                }

                if (everyoneExposedToolsets != null && repo.AdminRole)
                {
                    // A null disable list is treated as empty; each listed set maps to true in the
                    // dictionary passed on.
                    if (disableRearrangeSets == null) { disableRearrangeSets = new List<string>(); }
                    if (everyoneExposedToolsets != null)
                    {
                        tools.UpdateEveryoneExposedToolsets( userSettingsObj,
                            everyoneExposedToolsets.ToDictionary(p => (ToolType)Enum.Parse(typeof(ToolType), p.Key), p => p.Value),
                            disableRearrangeSets.ToDictionary(s => (ToolType)Enum.Parse(typeof(ToolType), s), s => true));
                        // clear the everyone cache so it gets reloaded next time
                        repo.SettingsCache.ClearEveryoneAttributes(repo.Name);
                    }
                }

                return WATools.GetToolsetSettings(repo, userSettingsObj);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public ToolsetSettings GetDefaultToolsetSettings(string repoName, string toolsetName, bool everyoneGroup)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                WAUserSettings userSettingsObj = repo.SettingsCache.GetUserSettings(repo, true);
                WATools tools = repo.WATools;

                // An unknown toolset name throws here. The ToolType-keyed dictionaries below
                // filter on this parsed value and the string-keyed ones on its ToString(), so both
                // select the same toolset.
                ToolType toolType = (ToolType)Enum.Parse(typeof(ToolType), toolsetName);

                // Each dictionary keeps only the requested toolset, keyed by its name, so every
                // dictionary in the result holds at most one entry.
                ToolsetSettings settings = new ToolsetSettings
                {
                    EveryoneAvailableToolsets = tools.GetDefaultEveryoneAvailableToolsets(repo, null, null).Where(p => p.Key == toolType).ToDictionary(p => p.Key.ToString(), p => p.Value),
                    EveryoneExposedToolsets = tools.GetDefaultEveryoneExposedToolsets(repo).Where(p => p.Key == toolType).ToDictionary(p => p.Key.ToString(), p => p.Value)
                };

                if (everyoneGroup)
                {
                    settings.AvailableToolsets = tools.GetDefaultEveryoneAvailableToolsets(repo, userSettingsObj, repo.BusinessProcessCache).Where(p => p.Key == toolType).ToDictionary(p => p.Key.ToString(), p => p.Value);
                    settings.ExposedToolsets = tools.GetDefaultEveryoneExposedToolsets(repo).Where(p => p.Key == toolType).ToDictionary(p => p.Key.ToString(), p => p.Value);
                }
                else
                {
                    ToolsetSettings defaultSettings = tools.GetDefaultToolsetSettings(repo, userSettingsObj, repo.BusinessProcessCache);
                    settings.AvailableToolsets = defaultSettings.AvailableToolsets.Where(p => p.Key == toolType.ToString()).ToDictionary(p => p.Key, p => p.Value);
                    settings.ExposedToolsets = defaultSettings.ExposedToolsets.Where(p => p.Key == toolType.ToString()).ToDictionary(p => p.Key, p => p.Value);
                }

                return settings;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public ToolsetSettings GetToolsetSettings(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                return WATools.GetToolsetSettings(repo, userSettings);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// Stores a client-submitted HTML report in the temp Reports folder, named by a fresh
        /// token, and returns that token. The repository must be connected, and only the category
        /// "angular" is accepted.
        /// </summary>
        [WAWebMethod]
        public string SubmitDebugReport(string repoName, string category, string debugReportHtml)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                repo.CheckConnected();
                if (category != "angular")
                {
                    throw new Exception("Invalid category");
                }
                Token tok = TokenFactory.NextToken();
                // Token T is written as Reports\T.html in UTF-16 (Encoding.Unicode); false means
                // an existing file of that name is overwritten.
                StreamWriter sw = new StreamWriter(Path.Combine(WAConfigHelper.GetTempDirectoryPath() + @"\Reports", tok.ToString()) + ".html", false, Encoding.Unicode);
                sw.Write(debugReportHtml);
                sw.Close();
                return tok.ToString();
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Register the ArcGIS token
        /// </summary>
        /// <param name="repoName"></param>
        /// <param name="arcGISUsername">Username for the currently signed in user. Only used to sign out.</param>
        /// <param name="arcGISToken">OAuth access token</param>
        /// <param name="tokenExpires">Epoch at which token expirse. 0 to clear token.</param>
        [WAWebMethod]
        public void ArcGISRegisterToken(string repoName, string arcGISUsername, string arcGISToken, long tokenExpires)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                repo.SettingsCache.GetUserSettings(repo, true); // apparently needed to sign-in correctly
                // tokenExpires is passed through unchanged to EsriHelper, which does the storing.
                EsriHelper.ArcGISRegisterToken(repo, arcGISUsername, arcGISToken, tokenExpires);
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Sign out of ArcGIS
        /// </summary>
        [WAWebMethod]
        public void ArcGISSignOut(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            try
            {
                var repo = ConnectionManager.GetRepositoryHelper(WASession, repoName);
                repo.SettingsCache.GetUserSettings(repo, true); // apparently needed to sign-in correctly
                // Signing out uses the clearing form of registration: empty user name and token
                // with an expiry of 0.
                EsriHelper.ArcGISRegisterToken(repo, "", "", 0);
            }
            catch (Exception exc)
            {
                throw ErrorHandler.Standardize(exc);
            }
        }
    }
}
