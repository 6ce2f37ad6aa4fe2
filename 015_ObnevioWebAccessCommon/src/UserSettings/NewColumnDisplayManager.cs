/*
 * Keeps a user's column layouts for views in one repository: which columns show, their widths, and
 * which columns sort the view and in what direction. Two layout sets are loaded at construction,
 * the user's own and a shared everyone set. Lookups try the user's set first, then the shared one,
 * then built-in defaults, while writes change only the user's set, which SaveColumnDisplay
 * persists. Before loading, the constructor converts the older semicolon-separated settings into
 * the XML form, guarded by a flag so this happens once per user. Static helpers translate between
 * column codes, typed column instances and sort lists.
 */
using System;
using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.UserSettings
{
    /// <summary>
    /// The new column display manager
    /// </summary>
    public class NewColumnDisplayManager
    {
        private WARepository m_repo;
        private NewXmlColumnDisplayManager m_xmlColumnManager; // per user
        /// <summary>
        /// Only read in this class; no method here changes or saves the shared set.
        /// </summary>
        private NewXmlColumnDisplayManager m_xmlColumnManagerEveryone; // everyone
        /// <summary>
        /// Migration runs before the two reads so that any layout it has just saved is what the
        /// per-user read picks up.
        /// </summary>
        public NewColumnDisplayManager(WARepository repo)
        {
            m_repo = repo;
            using (new Web.Util.LockWrapper(this))
            {
                MigrateColumnDisplay();
                m_xmlColumnManager = NewXmlColumnDisplayManager.ReadColumnDisplay(repo, false);
                m_xmlColumnManagerEveryone = NewXmlColumnDisplayManager.ReadColumnDisplay(repo, true);
            }
        }

        public void MigrateColumnDisplay()
        {
            // Returns early when the migrated flag is already true, or when data in the new format
            // already exists, so legacy values never overwrite newer layouts.
            WAUserSettings userSettings = m_repo.SettingsCache.GetUserSettings(m_repo, true);
            if (StringUtil.GetBooleanValue(userSettings.GetUserAttribute("[XmlColumnDisplay]HasMigrated", false), false))
            {
                // already migrated
                return;
            }
            else if (!string.IsNullOrEmpty(userSettings.GetUserAttribute("[XmlColumnDisplay]Data", true)))
            {
                // if there is existing data for new format, just let user use it.
                return;
            }

            try
            {
                NewXmlColumnDisplayManager newXmlColumnManager = new NewXmlColumnDisplayManager();
                // Every legacy layout is collected into one fresh manager and saved together
                // afterwards; keys that don't start with ColumnDisplay after the prefix is dropped
                // are ignored.
                foreach (string key in userSettings.GetKeysByPrefix("SETTINGS", true))
                {
                    // Drops the first ten characters of each key so the remainder can be compared
                    // with the ColumnDisplay names below.
                    string setting = key.Substring(10);
                    if (setting.StartsWith("ColumnDisplay"))
                    {
                        // grab value. check user settings first. if null, check everyone settings. if still null, ignore it
                        string value = userSettings.GetUserAttribute(key, false);
                        if (value == null)
                        {
                            // The shared value is only a fallback; a key with neither value is
                            // skipped and produces no layout.
                            value = userSettings.GetEveryoneAttribute(key);
                        }
                        if (value == null)
                        {
                            continue;
                        }

                        // The recycle bin flag makes ParseLegacyFormat type every entry as a
                        // recycle bin column, so it must be known before parsing.
                        bool isRecycleBin = string.Equals(setting, "ColumnDisplayRecycleBin");
                        List<NewXmlColumnInstance> columns = ParseLegacyFormat(value, isRecycleBin);

                        if (string.Equals(setting, "ColumnDisplay"))
                        {
                            newXmlColumnManager.SetLayout("allfolders", columns);
                        }
                        else if (string.Equals(setting, "ColumnDisplaySearch"))
                        {
                            newXmlColumnManager.SetLayout("search", columns);
                        }
                        else if (string.Equals(setting, "ColumnDisplayRecycleBin"))
                        {
                            newXmlColumnManager.SetLayout("recyclebin", columns);
                        }
                        else
                        {
                            // Any other ColumnDisplay suffix is read as a folder id:
                            // "ColumnDisplay" is 13 characters, so "ColumnDisplay42" gives 42 and
                            // a layout keyed "42". A non-numeric suffix adds nothing.
                            int folder = -2;
                            if (int.TryParse(setting.Substring(13), out folder))
                            {
                                newXmlColumnManager.SetLayout(folder.ToString(), columns);
                            }
                        }
                    }
                }

                // All layouts are saved before the flag is set, so if saving throws, the flag
                // stays unset and the next construction tries the migration again.
                NewXmlColumnDisplayManager.SaveColumnDisplayXML(newXmlColumnManager, m_repo);

                userSettings.SetUserAttribute("[XmlColumnDisplay]HasMigrated", "true");
                userSettings.Update();
            }
            catch (Exception ex)
            {
                // Failure is only logged; the constructor still goes on to read whatever layouts
                // exist.
                Logger.LogImportantException(ex);
                // don't migrate
            }
        }

        /// <summary>
        /// Walks from the folder up through its ancestors, checking the user's set and then the
        /// shared set at each level. For folder 42 under folder 7 under the root, it checks user
        /// 42, shared 42, user 7, shared 7, then user "1", shared "1", and finally the built-in
        /// default.
        /// </summary>
        public List<NewXmlColumnInstance> GetColumns(Obnevio.RepositoryAccess.FolderInfo folder)
        {
            NewXmlColumnLayout layout = null;
            using (new Web.Util.LockWrapper(this))
            {
                {
                    // Ids of 1 or lower skip the walk; the root key "1" is checked after the loop.
                    while (folder.Id > 1)
                    {
                        if (m_xmlColumnManager.GetLayoutDefinition(folder.Id.ToString(), out layout))
                        {
                            return layout.m_vColumns;
                        }
                        if (m_xmlColumnManagerEveryone.GetLayoutDefinition(folder.Id.ToString(), out layout))
                        {
                            return layout.m_vColumns;
                        }
                        try
                        {
                            folder = folder.GetParentFolder() as Obnevio.RepositoryAccess.FolderInfo;
                        }
                        catch (Exception ex)
                        {
                            // A failed parent lookup stops the walk, leaving only the root layouts
                            // and the default.
                            Logger.LogInformationalException(ex);
                            break;
                        }
                    }
                }
                if (m_xmlColumnManager.GetLayoutDefinition("1", out layout))
                {
                    return layout.m_vColumns;
                }
                if (m_xmlColumnManagerEveryone.GetLayoutDefinition("1", out layout))
                {
                    return layout.m_vColumns;
                }
            }
            // An empty key reaches the generic five-column system default in
            // GetDefaultLayoutDefinition.
            return GetDefaultLayoutDefinition("");
        }

        /// <summary>
        /// Looks up the exact key with no ancestor walk. The default is built from the same key, so
        /// special views such as "recyclebin" or "recent" get their own column sets.
        /// </summary>
        public List<NewXmlColumnInstance> GetColumns(string folder)
        {
            using (new Web.Util.LockWrapper(this))
            {
                NewXmlColumnLayout layout = null;
                if (m_xmlColumnManager.GetLayoutDefinition(folder, out layout))
                {
                    return layout.m_vColumns;
                }
                if (m_xmlColumnManagerEveryone.GetLayoutDefinition(folder, out layout))
                {
                    return layout.m_vColumns;
                }
            }
            return GetDefaultLayoutDefinition(folder);
        }

        /// <summary>
        /// Builds a fresh list on each call, each column with width 0. In every set exactly one
        /// column carries sort priority 1: DeletedWhen descending for the recycle bin, DateModified
        /// ascending for the rest.
        /// </summary>
        public static List<NewXmlColumnInstance> GetDefaultLayoutDefinition(string folder)
        {
            NewXmlColumnLayout layout = new NewXmlColumnLayout();

            // The recycle bin has its own eight columns, typed as recycle bin columns rather than
            // system columns.
            if (folder == "recyclebin")
            {
                Obnevio.RepositoryAccess.RecycleBinColumn sortCol = Obnevio.RepositoryAccess.RecycleBinColumn.DeletedWhen;
                bool sortAsc = false;

                Obnevio.RepositoryAccess.RecycleBinColumn[] cols = new Obnevio.RepositoryAccess.RecycleBinColumn[] {
					Obnevio.RepositoryAccess.RecycleBinColumn.Name,
					Obnevio.RepositoryAccess.RecycleBinColumn.EntryType,
					Obnevio.RepositoryAccess.RecycleBinColumn.Location,
					Obnevio.RepositoryAccess.RecycleBinColumn.Owner,
					Obnevio.RepositoryAccess.RecycleBinColumn.CreatedWhen,
					Obnevio.RepositoryAccess.RecycleBinColumn.DeletedWhen,
					Obnevio.RepositoryAccess.RecycleBinColumn.DeletedBy,
					Obnevio.RepositoryAccess.RecycleBinColumn.SqlId };

                List<NewXmlColumnInstance> newCols = new List<NewXmlColumnInstance>();
                foreach (Obnevio.RepositoryAccess.RecycleBinColumn c in cols)
                {
                    NewXmlColumnInstance newCol = new NewXmlColumnInstance(NewXmlColumnType.RecycleBin, ColumnHelper.Encode(c), 0);
                    if (c == sortCol)
                    {
                        newCol.m_nSortPriority = 1;
                        newCol.m_bSortAscending = sortAsc;
                    }
                    newCols.Add(newCol);
                }

                return newCols;
            }

            Obnevio.RepositoryAccess.SystemColumn[] systemCols = null;
            Obnevio.RepositoryAccess.SystemColumn sortSystemCol = Obnevio.RepositoryAccess.SystemColumn.DateModified;
            bool sortSystemAsc = true;
            // "search", like any key not listed here, leaves systemCols null and so receives the
            // generic set below.
            if (folder == "search")
            {
            }
            else if (folder == "recent")
            {
                systemCols = new Obnevio.RepositoryAccess.SystemColumn[] {
					Obnevio.RepositoryAccess.SystemColumn.DateModified,
					Obnevio.RepositoryAccess.SystemColumn.EntryType,
					Obnevio.RepositoryAccess.SystemColumn.Owner,
					Obnevio.RepositoryAccess.SystemColumn.Path,
					Obnevio.RepositoryAccess.SystemColumn.CreatedBy,
					Obnevio.RepositoryAccess.SystemColumn.DateCreated };
            }
            else if (folder == "frozen")
            {
                systemCols = new Obnevio.RepositoryAccess.SystemColumn[] { Obnevio.RepositoryAccess.SystemColumn.DateModified};
            }
            else if (folder == "cutoff")
            {
                systemCols = new Obnevio.RepositoryAccess.SystemColumn[] {
					Obnevio.RepositoryAccess.SystemColumn.DateModified,
					Obnevio.RepositoryAccess.SystemColumn.RsIsEligibleForCutoff,
					Obnevio.RepositoryAccess.SystemColumn.RsCutoffAfter};
            }
            else if (folder == "vital")
            {
                systemCols = new Obnevio.RepositoryAccess.SystemColumn[] {
					Obnevio.RepositoryAccess.SystemColumn.DateModified,
                    Obnevio.RepositoryAccess.SystemColumn.RsIsVital,
					 Obnevio.RepositoryAccess.SystemColumn.RsVitalReviewPeriodId,
					                                  };
            }
            else if (folder == "disposition")
            {
                systemCols = new Obnevio.RepositoryAccess.SystemColumn[] {
					Obnevio.RepositoryAccess.SystemColumn.DateModified,
					Obnevio.RepositoryAccess.SystemColumn.StBlDispositionCategoryName,
					Obnevio.RepositoryAccess.SystemColumn.StDispositionDue,
					 };
            }
            // Fallback for "search", "", folder ids and any other unlisted key.
            if (systemCols == null)
            {
                systemCols = new Obnevio.RepositoryAccess.SystemColumn[] {
					Obnevio.RepositoryAccess.SystemColumn.DateModified,
					Obnevio.RepositoryAccess.SystemColumn.EntryType,
					Obnevio.RepositoryAccess.SystemColumn.Owner,
					Obnevio.RepositoryAccess.SystemColumn.Path,
					Obnevio.RepositoryAccess.SystemColumn.CreatedBy};
            }

            {
                List<NewXmlColumnInstance> newCols = new List<NewXmlColumnInstance>();
                foreach (Obnevio.RepositoryAccess.SystemColumn c in systemCols)
                {
                    NewXmlColumnInstance newCol = new NewXmlColumnInstance(NewXmlColumnType.System, ColumnHelper.Encode(c), 0);
                    if (c == sortSystemCol)
                    {
                        newCol.m_nSortPriority = 1;
                        newCol.m_bSortAscending = sortSystemAsc;
                    }
                    newCols.Add(newCol);
                }

                return newCols;
            }
        }

        public void SetColumns(string folder, List<NewXmlColumnInstance> columns)
        {
            using (new Web.Util.LockWrapper(this))
                m_xmlColumnManager.SetLayout(folder, columns);
        }

        /// <summary>
        /// Decides whether a column name sent by a caller names the same column as a stored
        /// instance. System and recycle bin names are parsed as enum member names and compared with
        /// the decoded column code. Field names must have the form FIELDID_&lt;number&gt;. Any
        /// other case, a failed parse or any exception gives false.
        /// </summary>
        public static bool ColumnsMatch(WARepository repo, string colName, NewXmlColumnInstance colInstance)
        {
            try
            {
                if (colInstance.m_nColumnType == NewXmlColumnType.System)
                {
                    Obnevio.RepositoryAccess.SystemColumn col, matchingCol;
                    if (Enum.TryParse(colName, out col) && ColumnHelper.Decode(colInstance.m_strColCode, out matchingCol))
                        return col == matchingCol;
                }
                else if (colInstance.m_nColumnType == NewXmlColumnType.RecycleBin)
                {
                    Obnevio.RepositoryAccess.RecycleBinColumn col, matchingCol;
                    if (Enum.TryParse(colName, out col) && ColumnHelper.Decode(colInstance.m_strColCode, out matchingCol))
                        return col == matchingCol;
                }
                else if (colInstance.m_nColumnType == NewXmlColumnType.Field && !string.IsNullOrEmpty(colName))
                {
                    // For "FIELDID_15", id 15 is looked up and its field name compared with the
                    // stored code, ignoring case. A non-numeric suffix makes int.Parse throw, and
                    // the catch below turns that into false.
                    var FIELD_ID = "FIELDID_";
                    if (colName.StartsWith(FIELD_ID))
                    {
                        var fieldId = int.Parse(colName.Substring(FIELD_ID.Length));
                        return repo.FieldCache.GetFieldName(repo, fieldId).Equals(colInstance.m_strColCode, StringComparison.InvariantCultureIgnoreCase);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            return false;
        }


        public List<NewXmlColumnInstance> GetSortColumns(string folder)
        {
            // Uses GetColumns(string), so a view with no stored layout reports the sort column of
            // its default set.
            return GetSortColumns(GetColumns(folder));
        }

        public static List<NewXmlColumnInstance> GetSortColumns(List<NewXmlColumnInstance> columns)
        {
            return GetSortColumns(columns, false);
        }

        /// <summary>
        /// In multi-column mode every column with priority 1 or more is returned, lowest priority
        /// first. Otherwise only columns with priority exactly 1 are returned. An unsorted layout
        /// gives an empty list.
        /// </summary>
        public static List<NewXmlColumnInstance> GetSortColumns(List<NewXmlColumnInstance> columns, bool allowMultiColumn)
        {
            List<NewXmlColumnInstance> list = new List<NewXmlColumnInstance>();

            if (allowMultiColumn)
            {
                foreach (NewXmlColumnInstance col in columns)
                {
                    if (col.m_nSortPriority >= 1)
                    {
                        list.Add(col);
                    }
                }
                // List.Sort is not stable, so columns sharing a priority may come back in any
                // order.
                list.Sort(delegate (NewXmlColumnInstance a, NewXmlColumnInstance b) { return a.m_nSortPriority - b.m_nSortPriority; });
            }
            else
            {
                foreach (NewXmlColumnInstance colInfo in columns)
                {
                    if (colInfo.m_nSortPriority == 1)
                    {
                        list.Add(colInfo);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Resets every column to unsorted and ascending, then gives priority 1 to each column
        /// whose name matches, so at most the matching columns sort the view afterwards. The
        /// updated layout is stored for the user and saved at once.
        /// </summary>
        public void SetSortColumn(string folder, string sortColumnName, bool sortAscending)
        {
            List<NewXmlColumnInstance> columns = GetColumns(folder);
            foreach (NewXmlColumnInstance col in columns)
            {
                col.m_nSortPriority = 0;
                col.m_bSortAscending = true;
                if (ColumnsMatch(m_repo, sortColumnName, col))
                {
                    col.m_nSortPriority = 1;
                    col.m_bSortAscending = sortAscending;
                }
            }

            using (new Web.Util.LockWrapper(this))
            {
                m_xmlColumnManager.SetLayout(folder, columns);
                SaveColumnDisplay();
            }
        }

        /// <summary>
        /// Gives priorities in the order of sortColumns, starting at 1. For [Owner descending, Name
        /// ascending], Owner gets 1 and descending, Name gets 2 and ascending, and every other
        /// column is reset to 0 and ascending. Sort names that match no column don't use up a
        /// priority number. A null sequence clears all sorting.
        /// </summary>
        public void SetSortColumns(string folder, IEnumerable<SortColumn2> sortColumns)
        {
            List<NewXmlColumnInstance> columns = GetColumns(folder);
            foreach (NewXmlColumnInstance col in columns)
            {
                col.m_nSortPriority = 0;
                col.m_bSortAscending = true;
            }

            if (sortColumns != null)
            {
                int nSortPriority = 1;
                foreach (SortColumn2 sortColumn in sortColumns)
                {
                    foreach (NewXmlColumnInstance col in columns)
                    {
                        // The priority-0 check stops a column already given a priority from being
                        // reassigned by a later sort entry, so each column keeps its first
                        // position.
                        if (col.m_nSortPriority == 0 && ColumnsMatch(m_repo, sortColumn.colName, col))
                        {
                            col.m_nSortPriority = nSortPriority;
                            col.m_bSortAscending = sortColumn.sortAscending;
                            nSortPriority++;
                        }
                    }
                }
            }

            using (new Web.Util.LockWrapper(this))
            {
                m_xmlColumnManager.SetLayout(folder, columns);
                SaveColumnDisplay();
            }
        }

        public void SaveColumnDisplay()
        {
            // Persists only the user's set; SetColumns relies on this call to make its change
            // lasting.
            using (new Web.Util.LockWrapper(this))
                NewXmlColumnDisplayManager.SaveColumnDisplayXML(m_xmlColumnManager, m_repo);
        }

        /// <summary>
        /// Saving null and reading back resets only the user's layouts; the shared set already
        /// loaded stays in place, so lookups then fall back to it.
        /// </summary>
        public void Clear()
        {
            using (new Web.Util.LockWrapper(this))
            {
                NewXmlColumnDisplayManager.SaveColumnDisplayXML(null, m_repo);
                m_xmlColumnManager = NewXmlColumnDisplayManager.ReadColumnDisplay(m_repo, false);
            }
        }

        /// <summary>
        /// Returns whether a column is numeric or not
        /// </summary>
        /// <param name="repo"></param>
        /// <param name="newXmlColumn"></param>
        /// <returns></returns>
        /// <remarks>
        /// If the column is a system column, specify whether the column is
        /// one that should be aligned to the right because it is a numeric column
        /// 
        /// If the column is a template field, specify whether the column is one 
        /// that should be aligned to the right because it is a numeric column
        /// </remarks>
        public static bool IsNumeric(WARepository repo, NewXmlColumnInstance newXmlColumn)
        {
            // Right-alignment test for each column type: system and recycle bin columns by a fixed
            // list of ids and counters; field columns by the repository's field type. A code that
            // fails to decode, an unknown type or a failed lookup all give false.
            Obnevio.RepositoryAccess.SystemColumn systemCol;

            if (newXmlColumn.m_nColumnType == NewXmlColumnType.System)
            {
                if (!ColumnHelper.Decode(newXmlColumn.m_strColCode, out systemCol))
                {
                    return false;
                }
                switch (systemCol)
                {
                    case Obnevio.RepositoryAccess.SystemColumn.Id:
                    case Obnevio.RepositoryAccess.SystemColumn.ImagingId:
                    case Obnevio.RepositoryAccess.SystemColumn.SqlId:
                    case Obnevio.RepositoryAccess.SystemColumn.PublicLinkCount:
                    case Obnevio.RepositoryAccess.SystemColumn.LinkCount:
                    case Obnevio.RepositoryAccess.SystemColumn.VolumeId:
                    case Obnevio.RepositoryAccess.SystemColumn.ApprovalHistoryId:
                    case Obnevio.RepositoryAccess.SystemColumn.PublicReferenceId:
                    case Obnevio.RepositoryAccess.SystemColumn.MyApprovalHistoryId:
                    case Obnevio.RepositoryAccess.SystemColumn.NotificationId:
                    case Obnevio.RepositoryAccess.SystemColumn.PublicSecurityIdentifier:
                    case Obnevio.RepositoryAccess.SystemColumn.PublicAccessMask:
                    case Obnevio.RepositoryAccess.SystemColumn.TaskId:
                    case Obnevio.RepositoryAccess.SystemColumn.LaunchSetupActivityId:
                        return true;
                    default:
                        return false;

                }
            }

            Obnevio.RepositoryAccess.RecycleBinColumn rbColumn;
            if (newXmlColumn.m_nColumnType == NewXmlColumnType.RecycleBin)
            {
                if (!ColumnHelper.Decode(newXmlColumn.m_strColCode, out rbColumn))
                {
                    return false;
                }
                if (rbColumn == Obnevio.RepositoryAccess.RecycleBinColumn.SqlId
                    || rbColumn == Obnevio.RepositoryAccess.RecycleBinColumn.VolumeId
                    || rbColumn == Obnevio.RepositoryAccess.RecycleBinColumn.EntryId
                    || rbColumn == Obnevio.RepositoryAccess.RecycleBinColumn.ParentId
                    || rbColumn == Obnevio.RepositoryAccess.RecycleBinColumn.Id
                    )
                {
                    return true;
                }

                return false;
            }

            // The field cache is asked first. If it throws, the field is read directly and counts
            // as numeric only for Integer, Double and AutoId. If that also throws, the outer catch
            // returns false.
            if (newXmlColumn.m_nColumnType == NewXmlColumnType.Field)
            {
                try
                {
                    Obnevio.RepositoryAccess.FieldInfo fieldInfo = null;
                    bool retVal;

                    try
                    {
                        retVal = repo.FieldCache.IsFieldNumeric(repo, newXmlColumn.m_strColCode);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                        fieldInfo = Obnevio.RepositoryAccess.Field.GetInfo(newXmlColumn.m_strColCode, repo.Session);
                        var fieldType = fieldInfo.FieldType;

                        if (fieldType == Obnevio.RepositoryAccess.FieldType.Integer ||
                            fieldType == Obnevio.RepositoryAccess.FieldType.Double ||
                            fieldType == Obnevio.RepositoryAccess.FieldType.AutoId)
                        {
                            retVal = true;
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                    return retVal;
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Parses a column code.
        /// </summary>
        /// <param name="repo">The repo.</param>
        /// <param name="columnCode">The column code.</param>
        /// <param name="width">The width.</param>
        /// <param name="isRecycleBin">if set to <c>true</c> [is recycle bin].</param>
        /// <returns></returns>
        public static NewXmlColumnInstance ParseColumn(WARepository repo, string columnCode, int width, bool isRecycleBin = false)
        {
            // Accepts three code forms: F"name" for a field, FIELDID_<number> for a field by id,
            // or a system or recycle bin code. A field name that is not empty yields a Field
            // column; otherwise the code is decoded and re-encoded so the stored form is the
            // encoder's.
            string FIELD_ID = "FIELDID_";
            string fieldName = "";
            if (columnCode.StartsWith("F\""))
            {
                // Strips the leading F" and the trailing quote: F"Amount" has length 9, so
                // Substring(2, 6) gives Amount.
                fieldName = columnCode.Substring(2, columnCode.Length - 3);
                try
                {
                    Obnevio.RepositoryAccess.FieldInfo fieldInfo = repo.FieldCache.RetrieveTemplateField(repo, fieldName);

                    // if fieldInfo is null, then field is just a string.
                    if (fieldInfo != null)
                    {
                        // Replaces the typed name with the name stored for the template field; if
                        // the lookup fails or finds nothing, the typed name is kept.
                        fieldName = fieldInfo.Name;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
            else if (columnCode.StartsWith(FIELD_ID))
            {
                // A non-numeric suffix makes int.Parse throw here, and this method does not catch
                // it.
                var fieldId = int.Parse(columnCode.Substring(FIELD_ID.Length));
                fieldName = repo.FieldCache.GetFieldName(repo, fieldId);
            }
            // An empty name, as from F"", falls through to the column-code decoding below.
            if (!string.IsNullOrEmpty(fieldName))
            {
                return new NewXmlColumnInstance(NewXmlColumnType.Field, fieldName, width);
            }

            Obnevio.RepositoryAccess.SystemColumn sysCol;
            Obnevio.RepositoryAccess.RecycleBinColumn rbCol;

            // In recycle bin mode the recycle bin decode is tried first. Otherwise system columns
            // win and the recycle bin decode is only a fallback.
            if (isRecycleBin && ColumnHelper.Decode(columnCode, out rbCol)) //if it is a recycle bin column, decode its recyclebin column code
            {
                return new NewXmlColumnInstance(NewXmlColumnType.RecycleBin, ColumnHelper.Encode(rbCol), width);
            }
            else if (ColumnHelper.Decode(columnCode, out sysCol)) //if it isn't a recycle bin column, decode the system column
            {
                return new NewXmlColumnInstance(NewXmlColumnType.System, ColumnHelper.Encode(sysCol), width);
            }
            else if (ColumnHelper.Decode(columnCode, out rbCol)) //if the system column decode failed, try decoding the recycle bin column
            {
                return new NewXmlColumnInstance(NewXmlColumnType.RecycleBin, ColumnHelper.Encode(rbCol), width);
            }
            // Reached when the code is neither a field nor decodes as either column kind.
            throw new FormatException("'" + columnCode + "' is not a valid column code");
        }

        public static string EncodeFieldName(string fieldName)
        {
            // Inverse of DecodeFieldName: Amount becomes F"Amount".
            return "F\"" + fieldName + "\"";
        }

        public static string DecodeFieldName(string fieldCode)
        {
            // Expects a string of at least three characters; it drops the first two and the last
            // one without checking what they are.
            return fieldCode.Substring(2, fieldCode.Length - 3);
        }

        public static string GetColEncoding(NewXmlColumnInstance column)
        {
            // System and recycle bin codes are returned as stored; field names are wrapped in the
            // F"…" form, so the output can be fed back to ParseColumn.
            switch (column.m_nColumnType)
            {
                case NewXmlColumnType.System:
                    return string.Format("{0}", column.m_strColCode);
                case NewXmlColumnType.RecycleBin:
                    return string.Format("{0}", column.m_strColCode);
                case NewXmlColumnType.Field:
                    return EncodeFieldName(column.m_strColCode);
                default:
                    return string.Empty;
            }
        }

        public static Obnevio.RepositoryAccess.SystemColumn GetSystemType(NewXmlColumnInstance column)
        {
            Obnevio.RepositoryAccess.SystemColumn systemType;

            if (column.m_nColumnType == NewXmlColumnType.System && ColumnHelper.Decode(column.m_strColCode, out systemType))
            {
                return systemType;
            }
            else
            {
                // 0 is returned for any column that isn't a system column or whose code fails to
                // decode.
                return 0;
            }
        }

        public static string GetFieldName(NewXmlColumnInstance column)
        {
            if (column.m_nColumnType == NewXmlColumnType.Field)
            {
                return column.m_strColCode;
            }
            else
            {
                return "";
            }
        }

        public static Obnevio.RepositoryAccess.RecycleBinColumn GetRecycleBinType(NewXmlColumnInstance column)
        {

            Obnevio.RepositoryAccess.RecycleBinColumn recycleBinType;

            if (column.m_nColumnType == NewXmlColumnType.RecycleBin && ColumnHelper.Decode(column.m_strColCode, out recycleBinType))
            {
                return recycleBinType;
            }
            else
            {
                // -1 cast to the enum is returned for any column that isn't a recycle bin column
                // or whose code fails to decode.
                return (Obnevio.RepositoryAccess.RecycleBinColumn)(-1);
            }
        }

        /// <summary>
        /// Parses the legacy format.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="isRecycleBin">if set to <c>true</c> [is recycle bin].</param>
        /// <returns></returns>
        public static List<NewXmlColumnInstance> ParseLegacyFormat(string oldValue, bool isRecycleBin)
        {
            // Reads the legacy "code,width;code,width" string. For N,200;F"Amount",120 the result
            // is a System column N with width 200 and a Field column Amount with width 120. When
            // the string has no "N," anywhere, "N,0;" is put in front, so that column always comes
            // first.
            List<NewXmlColumnInstance> list = new List<NewXmlColumnInstance>();



            if (!oldValue.Contains("N,")) //if there isn't the name column label, add it to the first position
            {
                oldValue = "N,0;" + oldValue;
            }

            string[] pairs = oldValue.Split(";".ToCharArray());
            foreach (string pair in pairs)
            {
                string[] columnStringArr = pair.Split(",".ToCharArray());
                // Pairs without exactly one comma are skipped: the empty piece after a trailing
                // ";", and any field name that itself contains a comma.
                if (columnStringArr.Length == 2)
                {
                    string encodedColName = columnStringArr[0];
                    string width = columnStringArr[1];

                    NewXmlColumnType type = NewXmlColumnType.Unknown;

                    string colCode = "";

                    if (isRecycleBin)
                    {
                        type = NewXmlColumnType.RecycleBin;
                        colCode = encodedColName;
                    }
                    else
                    {
                        // Only a code that both starts with F" and ends with a quote counts as a
                        // field; anything else is kept as a system code without checking.
                        type = encodedColName.StartsWith("F\"") && encodedColName.EndsWith("\"") ? NewXmlColumnType.Field : NewXmlColumnType.System;
                        string treatedAsField = (type == NewXmlColumnType.Field) ? encodedColName : null;
                        if (!string.IsNullOrEmpty(treatedAsField))
                        {
                            treatedAsField = DecodeFieldName(treatedAsField);
                        }
                        colCode = (type == NewXmlColumnType.System) ? encodedColName : treatedAsField;
                    }

                    if (!string.IsNullOrEmpty(colCode))
                    {
                        const int DEFAULT_WIDTH = 100;
                        int w = DEFAULT_WIDTH;
                        int.TryParse(width, out w);
                        NewXmlColumnInstance column = new NewXmlColumnInstance(type, colCode, w);
                        list.Add(column);
                    }
                }
            }

            return list;
        }
    }

    /// <summary>
    /// Marker attribute with no members, allowed only on properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExposedUserSetting : Attribute { }
}
