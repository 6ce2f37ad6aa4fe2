/*
 * Builds one effective-rights report per trustee over a set of repository entries and writes all
 * of them through a MultiReportWriter. GenerateReport sets up the writer, a file-name formatter
 * and a progress callback, then lazily maps each trustee to an EntryRightsReport. For each
 * trustee, InitializeUserEffectiveRightsDatum fixes the columns and GetUserEffectiveRights fills
 * the rows. GetUserEffectiveRights lists each requested entry and its direct children, and it
 * recurses into subfolders through GetFolderEffectiveRights. During that walk, the callback
 * reports progress and can ask for the crawl to stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Globalization;
using Obnevio.RepositoryAccess;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Instance state is set once by the constructor, except for m_totalFolderCount, which
    /// GenerateReport recomputes for every trustee.
    /// </summary>
    internal class UserEffectiveRightsReport
    {
        private DateTime m_reportTime = DateTime.Now;
        private Session m_session;
        private GenerateReportHelper m_parentWorker;
        private List<GroupedTrusteeListItem> m_trustees;
        private List<EntryRights> m_includedRights;
        private string m_reportFormat;
        /// <summary>
        /// Divisor for the folder part of the progress figure. It starts at 1, so progress reported
        /// before the first trustee's count exists divides by a non-zero value.
        /// </summary>
        private int m_totalFolderCount = 1;
        private bool m_rtl;
        /// <summary>
        /// Root entries the report starts from. Each one may be a folder, a shortcut or another
        /// entry type, and each is listed for every trustee.
        /// </summary>
        private List<int> m_entryIds;
        private bool m_includeSubfolders;

        /// <summary>
        /// Crawl callback: foldersProcessed is the number of folders marked visited so far,
        /// currentFolderPath is null when no folder applies, and setting cancel to true makes the
        /// crawl return early with what it has.
        /// </summary>
        public delegate void FolderCrawledDelegate(int foldersProcessed, string currentFolderPath, ref bool cancel, string errorMessage);

        public UserEffectiveRightsReport(Session session, GenerateReportHelper parentWorker, List<GroupedTrusteeListItem> trustees, List<EntryRights> includedRights, string reportFormat,
            bool rtl, List<int> entryIds, bool includeSubfolders)
        {
            m_session = session;
            m_parentWorker = parentWorker;
            m_trustees = trustees;
            m_includedRights = includedRights;
            m_reportFormat = reportFormat;
            m_rtl = rtl;
            m_entryIds = entryIds;
            m_includeSubfolders = includeSubfolders;
        }

        /// <summary>
        /// Drives the whole report; trustee processing actually runs while writer.RenderReport
        /// enumerates the deferred query built below.
        /// </summary>
        public void GenerateReport()
        {
            int currentProgress = 0;
            // Each trustee takes two progress units: one while its folders are crawled and one
            // once its report is built. The Math.Max keeps the divisor at least 1 when the trustee
            // list is empty.
            int totalProgress = Math.Max(m_trustees.Count * 2, 1);

            DateTime reportTime = DateTime.Now;
            // Names the output file as the localized report name, then a timestamp from
            // reportTime, then an optional suffix from baseName with its spaces replaced, e.g.
            // "Sales Team" becomes "_Sales_Team", and finally strips characters not allowed in
            // file names.
            var filenameFormatter = new FormatReportFileName(delegate (string baseName)
            {
                StringBuilder filename = new StringBuilder();
                filename.Append(StringTable.GetString("USER_RIGHTS_REPORT_FILENAME"));
                filename.AppendFormat(StringTable.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER"), reportTime);
                if (!string.IsNullOrEmpty(baseName))
                    filename.AppendFormat("_{0}", baseName.Replace(' ', '_'));
                return Util.RemoveIllegalFileNameChar(filename.ToString());
            });
            
            MultiReportWriter writer = new MultiReportWriter(m_session, m_reportFormat, filenameFormatter, null, m_parentWorker.GetTempFolder(), m_rtl);

            // Progress callback passed down the crawl. It turns the trustee position plus the
            // folders visited so far into a percentage and passes the parent worker's cancel state
            // back through the ref parameter.
            FolderCrawledDelegate progressDelegate = delegate (int foldersProcessed, string currentFolderPath, ref bool cancel, string errorMessage)
            {
                int progress = 0;
                // A zero count, which can occur while a trustee's count is being rebuilt, is
                // raised to 1 so the division below cannot divide by zero.
                int totalFolderCount = Math.Max(m_totalFolderCount, 1);
                // When more folders have been visited than were counted, progress is left at 0 for
                // this call rather than going beyond the trustee's share.
                if (foldersProcessed <= totalFolderCount)
                {
                    // make partial folder progress still appear progressive, capped at 99
                    progress = Math.Min((int)(currentProgress * 100d / totalProgress) + (int)(foldersProcessed * (100d / totalProgress) / totalFolderCount), 99);
                }

                string details = null;
                if (currentFolderPath != null)
                {
                    details = string.Format(StringTable.GetString("CURRENT_FOLDER_FORMATTER"), currentFolderPath);
                }

                // The parent worker's cancel flag is copied into cancel on every call, so any
                // crawl loop that checks cancel stops within one callback after the user cancels.
                cancel = false;
                if (m_parentWorker.IsCanceled())
                    cancel = true;
                
                m_parentWorker.UpdateProgress( progress, details );
            };

            int trusteeIndex = 0;
            // Select is deferred, so this lambda runs once per trustee only as the writer pulls
            // reports. It writes to the captured currentProgress and trusteeIndex, which the
            // progress callback reads while the crawl is in progress.
            var reports = m_trustees.Select(trustee =>
            {
                // Returning null instead of a report lets the Where below drop canceled trustees,
                // so the writer never receives a partial report.
                if (m_parentWorker.IsCanceled())
                    return null;
                // Sets progress to the start of this trustee's two-unit share; trusteeIndex only
                // advances after a report has been completed.
                currentProgress = trusteeIndex * 2;
                var account = new AccountReference(new SecurityIdentifier(trustee.SID), m_session);

                // handle multiple entry ids
                m_totalFolderCount = 0;
                // Rebuilds the folder total for this trustee: each folder root adds its child
                // folder count from GetStatistics, or 1 if that count is 0, and any other root
                // adds 1. For example, a folder with 4 child folders plus one document gives 5.
                foreach (var entryId in m_entryIds)
                {
                    FolderInfo folderInfo = Entry.GetEntryInfo(entryId, m_session) as FolderInfo;
                    if (folderInfo != null)
                    {
                        var stats = folderInfo.GetStatistics(EntryDepth.Children);
                        m_totalFolderCount += Math.Max(stats.ChildFolderCount, 1);
                    }
                    else
                        m_totalFolderCount += 1;
                }

                // generate report
                EntryRightsReport report = new EntryRightsReport();
                // Columns must be set before the rows are filled, because the row builders below
                // emit 3 fixed cells plus one cell per right, in the same order as these columns.
                InitializeUserEffectiveRightsDatum(m_session, m_includedRights, report, m_reportFormat);
                GetUserEffectiveRights(m_session, report, m_entryIds, m_includedRights, new SecurityIdentifier(trustee.SID), m_includeSubfolders, progressDelegate, this);
                // The display name falls back to the plain account name when the friendly name is
                // empty. The same name becomes the title and the reportName passed to the writer.
                var accountName = account.LdapFriendlyName;
                if (string.IsNullOrEmpty(accountName))
                    accountName = account.AccountName;

                report.reportTitle = string.Format(StringTable.GetString("ENTRY_RIGHTS_REPORT_TITLE_FORMATTER"), accountName);
                report.reportSubtitle = string.Format(StringTable.GetString("USER_RIGHTS_REPORT_SUBTITLE_FORMATTER"),  account.ToSecurityIdentifier().ToString());
                // Checked again after the crawl because the crawl returns early on cancel, leaving
                // a report that may be missing rows.
                if (m_parentWorker.IsCanceled())
                    return null;
                // Completes this trustee's second progress unit; together with the next trustee's
                // reset to trusteeIndex * 2, this keeps progress moving forward.
                currentProgress++;
                trusteeIndex++;
                report.reportName = accountName;
                return report;
            }).Where(item => item != null);

            // Enumerating reports inside RenderReport is what runs the per-trustee crawl; the
            // delegate lets the writer stop early when the worker is canceled.
            if (!m_parentWorker.IsCanceled())
                writer.RenderReport(reports, delegate () { return m_parentWorker.IsCanceled(); });
            // The file is finalized and handed to the parent worker only when nothing was
            // canceled, so a canceled run produces no output file.
            if (!m_parentWorker.IsCanceled())
            {
                m_parentWorker.UpdateProgress(-1, StringTable.GetString("WRITING_FILE"));
                writer.FinishReport();
                m_parentWorker.AddOutputFile("My Report", writer.ReportPath);
            }
        }

        /// <summary>
        /// Sets up parallel column lists. columnNames and columnIsNumeric always grow together, so
        /// index i in one matches index i in the other: Name, Path and Entry type come first, then
        /// one column per requested right in list order.
        /// </summary>
        public static void InitializeUserEffectiveRightsDatum(Session session, List<EntryRights> rightsColumns, EntryRightsReport report, string reportFormat)
        {
            report.columnNames = new List<string>();
            report.columnIsNumeric = new List<bool>();
            // initialize column names
            // name
            report.columnNames.Add(StringTable.GetString("COLUMN_DISPLAYNAME"));
            report.columnIsNumeric.Add(false);
            // path
            report.columnNames.Add(StringTable.GetString("COLUMN_PATH"));
            report.columnIsNumeric.Add(false);
            // entry type
            report.columnNames.Add(StringTable.GetString("COLUMN_ENTRYTYPE"));
            report.columnIsNumeric.Add(false);
            // rights
            foreach (EntryRights right in rightsColumns)
            {
                // For the "table" format each right gets its short abbreviation; every other
                // format gets the full display name.
                report.columnNames.Add( reportFormat != "table" ? SecurityReportManager.GetEntryAccessRightDisplayName(right) : SecurityReportManager.GetEntryAccessRightAbbreviation(right) );
                report.columnIsNumeric.Add(false);
            }
        }

        /// <summary>
        /// Fills data.reportRows for one trustee. For each root entry it adds one row for the entry
        /// itself, and for a folder it also adds one row per listed child, plus rows from recursing
        /// into subfolders when includeSubfolders is set. A cancel from the callback returns data
        /// at once, without assigning the rows gathered so far.
        /// </summary>
        public static EntryRightsReport GetUserEffectiveRights(Session session, EntryRightsReport data, List<int> entryIds, List<EntryRights> rights, SecurityIdentifier trusteeSid, 
            bool includeSubfolders, FolderCrawledDelegate progressDelegate, object context)
        {
            // Shared by every recursive GetFolderEffectiveRights call. Its count is the
            // foldersProcessed figure sent to the callback, and it stops any folder from being
            // crawled twice.
            List<int> visitedFolders = new List<int>();
            if (progressDelegate != null)
            {
                bool cancel = false;
                // An initial callback with zero folders and no path lets a cancel that happened
                // before this trustee began stop the work before any repository call.
                progressDelegate(visitedFolders.Count, null, ref cancel, null);
                if (cancel)
                    return data;
            }

            // get folder info for requested folder
            System.Globalization.CultureInfo locale = session.GetSessionLocale();
            var reportRows = new List<ReportDatum[]>();
            foreach (var entryId in entryIds)
            {
                EntryInfo entryInfo = Entry.GetEntryInfo(entryId, session);
                List<EntryListingRow> subfolders = new List<EntryListingRow>();
                // Get folder listing
                EntryListingSettings parentELsettings = new EntryListingSettings();
                parentELsettings.AddColumn(SystemColumn.EntryName);
                parentELsettings.AddColumn(SystemColumn.FullPath);
                parentELsettings.AddColumn(SystemColumn.EntryType);
                parentELsettings.AddColumn(SystemColumn.EntryFlags);
                parentELsettings.AddColumn(SystemColumn.TargetType);
                parentELsettings.AddColumn(SystemColumn.ObjectId);

                // for each right, also add the column
                int originalColumns = 3 + rights.Count;

                // resolve shortcuts
                if (entryInfo is ShortcutInfo)
                {
                    // A shortcut is replaced by the EntryInfo of its target, and the shortcut's
                    // own info is disposed once it is no longer referenced.
                    var oldInfo = entryInfo;
                    entryInfo = Entry.GetEntryInfo(((ShortcutInfo)entryInfo).TargetId, session);
                    oldInfo.Dispose();
                }

                if (entryInfo is FolderInfo)
                {
                    FolderInfo folderInfo = entryInfo as FolderInfo;

                    // list parent folder
                    using (SingleEntryListing folderListing = new SingleEntryListing(entryId, parentELsettings, session))
                    {
                        // The folder's own row comes first and is built with a single-entry rights
                        // lookup; a lookup failure there becomes no rights rather than an error.
                        EntryListingRow RowData = folderListing.GetRowData(1);
                        ReportDatum[] rowData = ProcessEffectiveRightsRow(session, rights, trusteeSid, originalColumns, RowData);
                        reportRows.Add(rowData);
                    }
                    

                    // open the folder listing
                    using (FolderListing listing = folderInfo.OpenFolderListing(parentELsettings, 500))
                    {
                        var cols = listing.Columns;

                        // iterate through rows
                        var childEntryIds = new List<int>();
                        for (int index = 0; index < listing.RowCount; index++)
                        {
                            if (progressDelegate != null)
                            {
                                bool cancel = false;
                                // Checked once per child row, so cancellation is picked up even in
                                // a folder with many children.
                                progressDelegate(visitedFolders.Count, folderInfo.Path, ref cancel, null);
                                if (cancel)
                                    return data;
                            }

                            EntryListingRow RowData = listing.GetRowData(index + 1);
                            // Every child id is collected so that one batch call can fetch the
                            // trustee's rights for all children instead of one call per child.
                            childEntryIds.Add((int)RowData[SystemColumn.EntryId]);

                            // if including subfolders, collect subfolders and shortcuts to folders
                            if (includeSubfolders)
                            {
                                var entryType = (EntryType)RowData[SystemColumn.EntryType];
                                // Folders and record series are both treated as containers to
                                // recurse into.
                                if (entryType == EntryType.Folder || entryType == EntryType.RecordSeries)
                                {
                                    subfolders.Add(RowData);
                                }
                                else if (entryType == EntryType.Shortcut && (EntryType)RowData[SystemColumn.TargetType] == EntryType.Folder)
                                {
                                    // is shortcut to a folder, resolve target
                                    SingleEntryListing targetListing = new SingleEntryListing((int)RowData[SystemColumn.ObjectId], parentELsettings, session);
                                    subfolders.Add(targetListing.GetRowData(1));
                                }
                            }
                        }

                        // get effective rights of all children
                        if (childEntryIds.Count > 0)
                        {
                            // All children of this root are fetched in one call here, whereas
                            // GetFolderEffectiveRights splits its children into chunks of 500.
                            var rightsDict = Entry.BatchGetEffectiveRights(childEntryIds, new List<SecurityIdentifier>(new SecurityIdentifier[] { trusteeSid }), session);

                            for (int index = 0; index < listing.RowCount; index++)
                            {
                                var RowData = listing.GetRowData(index + 1);
                                var effectiveRightId = (int)RowData[SystemColumn.EntryId];
                                // A child gets a row only if the batch result holds rights for
                                // both its id and this trustee; any other child is left out of the
                                // report.
                                if (rightsDict.ContainsKey(effectiveRightId) && rightsDict[effectiveRightId].ContainsKey(trusteeSid))
                                {
                                    ReportDatum[] rowData = ProcessUserRightsRow(rights, RowData, (EntryRights)rightsDict[effectiveRightId][trusteeSid]);
                                    reportRows.Add(rowData);
                                }
                            }
                        }

                        // Each collected subfolder is crawled in turn, and its rows, including
                        // rows from deeper levels, are appended after the rows of this root's
                        // direct children.
                        foreach (var subFolder in subfolders)
                        {
                            if (progressDelegate != null)
                            {
                                bool cancel = false;
                                progressDelegate(visitedFolders.Count, folderInfo.Path, ref cancel, null);
                                if (cancel)
                                    return data;
                            }
                            var subFolderId = (int)subFolder[SystemColumn.EntryId];
                            var subFolderPath = (string)subFolder[SystemColumn.Name];

                            reportRows.AddRange(GetFolderEffectiveRights(session, subFolderId, subFolderPath, trusteeSid, parentELsettings, rights, includeSubfolders, ref visitedFolders, progressDelegate, context));
                        }
                    }
                }
                else // if document, row data has no further processing
                {
                    // An entry that is not a folder after shortcut resolution contributes just its
                    // own row.
                    using (SingleEntryListing folderListing = new SingleEntryListing(entryId, parentELsettings, session))
                    {
                        EntryListingRow RowData = folderListing.GetRowData(1);

                        // Process the document's row
                        ReportDatum[] rowData = ProcessEffectiveRightsRow(session, rights, trusteeSid, originalColumns, RowData);
                        reportRows.Add(rowData);
                    }
                }
            }

            data.reportRows = reportRows;
            return data;
        }

        /// <summary>
        /// Builds one row for a single entry, with its rights read through GetEntryEffectiveRights.
        /// numCols must equal 3 plus rights.Count, or the rights index below falls outside the
        /// list.
        /// </summary>
        private static ReportDatum[] ProcessEffectiveRightsRow(Session session, List<EntryRights> rights, SecurityIdentifier trusteeSid, int numCols, EntryListingRow RowData)
        {
            // get effective rights
            ReportDatum[] rowData = new ReportDatum[numCols];
            List<int> foldersProcessed = new List<int>();
            EntryRights effectiveRights = GetEntryEffectiveRights((int)RowData[SystemColumn.EntryId], trusteeSid, session);
            for (int rowDatumIndex = 0; rowDatumIndex < numCols; rowDatumIndex++)
            {
                ReportDatum value = new ReportDatum();
                // name
                if (rowDatumIndex == 0)
                {
                    value.rawVal = RowData[SystemColumn.EntryName];
                    value.strVal = value.rawVal.ToString();
                }
                // path
                else if (rowDatumIndex == 1)
                {
                    value.rawVal = RowData[SystemColumn.FullPath];
                    value.strVal = value.rawVal.ToString();
                }
                // entry type
                else if (rowDatumIndex == 2)
                {
                    value.rawVal = EffectiveRightsHelpers.GetRawEntryType((EntryType)RowData[SystemColumn.EntryType], (int)RowData[SystemColumn.EntryFlags]);
                    value.strVal = value.rawVal.ToString();
                }
                else // rights result
                {
                    EntryRights right = rights[rowDatumIndex - 3];
                    // A right counts as held only if all of its bits are present. For example, a
                    // right of 0b0110 checked against effective rights of 0b0100 gives 0b0100,
                    // which does not equal 0b0110, so the cell shows "---".
                    var hasRight = ((effectiveRights & right) == right);
                    value.rawVal = hasRight;
                    value.strVal = StringTable.GetString(hasRight ? "YES" : "---");
                }
                rowData[rowDatumIndex] = value;
            }
            return rowData;
        }

        /// <summary>
        /// Wraps Entry.GetEffectiveRights; any exception gives EntryRights.None, so every rights
        /// column of that row shows "---" instead of the report failing.
        /// </summary>
        private static EntryRights GetEntryEffectiveRights(int entryId, SecurityIdentifier sid, Session session)
        {
            EntryRights rights = EntryRights.None;

            try
            {
                rights = Entry.GetEffectiveRights(entryId, sid, session);
            }
            catch (Exception)
            {
                // if there's an exception due to bad permissions, return 0 rights
            }
            return rights;
        }

        /// <summary>
        /// Same row layout as ProcessEffectiveRightsRow, but it uses rights already fetched by the
        /// batch call, so it makes no repository request of its own.
        /// </summary>
        private static ReportDatum[] ProcessUserRightsRow(List<EntryRights> rights, EntryListingRow RowData, EntryRights effectiveRights)
        {
            // The cell count comes from rights.Count, so it always matches the columns set up by
            // InitializeUserEffectiveRightsDatum.
            var numCols = rights.Count + 3;
            ReportDatum[] rowData = new ReportDatum[numCols];
            rowData[0] = new ReportDatum { rawVal = RowData[SystemColumn.EntryName], strVal = RowData[SystemColumn.EntryName].ToString() };
            rowData[1] = new ReportDatum { rawVal = RowData[SystemColumn.FullPath], strVal = RowData[SystemColumn.FullPath].ToString() };
            var rawEntryType = EffectiveRightsHelpers.GetRawEntryType((EntryType)RowData[SystemColumn.EntryType], (int)RowData[SystemColumn.EntryFlags]);
            rowData[2] = new ReportDatum { rawVal = rawEntryType, strVal = rawEntryType };

            for (int rowDatumIndex = 3; rowDatumIndex < numCols; rowDatumIndex++)
            {
                EntryRights right = rights[rowDatumIndex - 3];
                var hasRight = ((effectiveRights & right) == right);
                rowData[rowDatumIndex] = new ReportDatum { rawVal = hasRight, strVal = StringTable.GetString(hasRight ? "YES" : "---") };
            }

            return rowData;
        }

        /// <summary>
        /// Recursive crawl of one folder. It adds one row per child, then the rows of each
        /// unvisited child folder, depth first. Every exception inside is caught and reported
        /// through the callback, so a failure in one folder only cuts that branch short and leaves
        /// the rest of the crawl running.
        /// </summary>
        private static List<ReportDatum[]> GetFolderEffectiveRights(Session session, int folderId, string folderName, SecurityIdentifier trusteeSid, 
            EntryListingBaseSettings parentELsettings, List<EntryRights> rights, bool includeSubfolders, ref List<int> visitedFolders, FolderCrawledDelegate progressDelegate, object context)
        {
            bool cancel = false;
            List<ReportDatum[]> rowData = new List<ReportDatum[]>();
            FolderInfo folderInfo = null;

            try
            {
                // Get folder info for requested folder
                folderInfo = Folder.GetFolderInfo(folderId, session);
                if (progressDelegate != null)
                {
                    progressDelegate(visitedFolders.Count, folderInfo.Path, ref cancel, null);
                    if (cancel)
                        return rowData;
                }
                // Get folder listing
                EntryListingSettings ELsettings = new EntryListingSettings();
                // Copies the parent's columns and sort order so that rows built here have the same
                // fields as the rows built in GetUserEffectiveRights.
                foreach (var column in parentELsettings.Columns)
                {
                    ELsettings.AddColumn(column);
                }
                ELsettings.SetSortColumn(parentELsettings.SortColumn, parentELsettings.SortDirection);

                // dictionary containing a subfolder's row data, and it's folder id
                var subFolderDict = new Dictionary<int, EntryListingRow>();

                using (FolderListing listing = folderInfo.OpenFolderListing(ELsettings, 500))
                {
                    // mark folder as visited
                    visitedFolders.Add(folderInfo.Id);

                    var auditTrailFolderIds = new List<int>();
                    for (int index = 0; index < listing.RowCount; index++)
                    {
                        // Rows 0, 100, 200 and so on trigger a progress callback, which keeps
                        // callback traffic low in large folders.
                        if ((index % 100) == 0)
                        {
                            if (progressDelegate != null)
                            {
                                progressDelegate(visitedFolders.Count, folderInfo.Path, ref cancel, null);
                                if (cancel)
                                    return rowData;
                            }
                        }

                        // collect the entry ids of the folder's children
                        int entryId = (int)listing.GetDatum(index + 1, SystemColumn.EntryId);
                        auditTrailFolderIds.Add(entryId);
                    }

                    // get effective rights in batches of 500
                    var effectiveRightsDict = new Dictionary<int, Dictionary<SecurityIdentifier, int>>();
                    // Child ids are sent in chunks of at most 500 and the results are merged. For
                    // example, 1200 children give batches of 500, 500 and 200, and a cancel check
                    // runs before each batch.
                    while (auditTrailFolderIds.Count > 0)
                    {
                        if (progressDelegate != null)
                        {
                            progressDelegate(visitedFolders.Count, folderInfo.Path, ref cancel, null);
                            if (cancel)
                                return rowData;
                        }

                        List<int> entryIds = auditTrailFolderIds.GetRange(0, Math.Min(500, auditTrailFolderIds.Count));
                        // Removing the ids just taken from the front of the list is what makes the
                        // loop end once every id has been sent.
                        auditTrailFolderIds.RemoveRange(0, entryIds.Count);
                        var subRightsDict = Entry.BatchGetEffectiveRights(entryIds, new List<SecurityIdentifier>(new SecurityIdentifier[] { trusteeSid }), session);
                        foreach (var right in subRightsDict.Keys)
                            effectiveRightsDict[right] = subRightsDict[right];
                    }

                    for (int index = 0; index < listing.RowCount; index++)
                    {
                        if ((index % 100) == 0)
                        {
                            if (progressDelegate != null)
                            {
                                progressDelegate(visitedFolders.Count, folderInfo.Path, ref cancel, null);
                                if (cancel)
                                    return rowData;
                            }
                        }

                        var numCols = rights.Count + 3;
                        ReportDatum[] folderData = new ReportDatum[numCols];

                        EntryListingRow RowData = listing.GetRowData(index + 1);
                        int folderIndex = (int)listing.GetDatum((index + 1), SystemColumn.EntryId);
                        if (includeSubfolders)
                        {
                            var entryType = (EntryType)RowData[SystemColumn.EntryType];
                            // Only real folders and record series are queued here; shortcuts are
                            // not followed at this depth. Folders already in visitedFolders are
                            // skipped.
                            if (entryType == EntryType.Folder || entryType == EntryType.RecordSeries)
                            {
                                int subFolderId = (int)RowData[SystemColumn.EntryId];
                                if (!visitedFolders.Contains(subFolderId))
                                    subFolderDict[index] = RowData;
                            }
                        }

                        for (int rowDatumIndex = 0; rowDatumIndex < numCols; rowDatumIndex++)
                        {
                            ReportDatum value = new ReportDatum();
                            // name
                            if (rowDatumIndex == 0)
                            {
                                value.rawVal = RowData[SystemColumn.EntryName];
                                value.strVal = value.rawVal.ToString();
                            }
                            // path
                            else if (rowDatumIndex == 1)
                            {
                                value.rawVal = RowData[SystemColumn.FullPath];
                                value.strVal = value.rawVal.ToString();
                            }
                            // entry type
                            else if (rowDatumIndex == 2)
                            {
                                value.rawVal = EffectiveRightsHelpers.GetRawEntryType((EntryType)RowData[SystemColumn.EntryType], (int)RowData[SystemColumn.EntryFlags]);
                                value.strVal = value.rawVal.ToString();
                            }
                            else // rights result
                            {
                                EntryRights right = rights[rowDatumIndex - 3];
                                // Same all-bits test as in ProcessEffectiveRightsRow, done on the
                                // integer rights value returned by the batch call.
                                var hasRight = ((effectiveRightsDict[folderIndex][trusteeSid] & (int)right) == (int)right);
                                value.rawVal = hasRight;
                                value.strVal = StringTable.GetString(hasRight ? "YES" : "---");
                            }
                            folderData[rowDatumIndex] = value;
                        }

                        rowData.Add(folderData);
                    }
                }

                // Look into subfolders
                var rowCount = rowData.Count;
                for (int index = 0; index < rowCount; index++)
                {
                    if (includeSubfolders)
                    {
                        if (subFolderDict.ContainsKey(index))
                        {

                            int subFolderId = (int)subFolderDict[index][SystemColumn.EntryId];
                            string subFolderPath = (string)subFolderDict[index][SystemColumn.Name];

                            rowData.AddRange(GetFolderEffectiveRights(session, subFolderId, subFolderPath, trusteeSid, parentELsettings, rights, includeSubfolders, ref visitedFolders, progressDelegate, context));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is passed to the callback with the best available location: the opened
                // folder's path, otherwise the name the caller supplied, otherwise the bare
                // exception message.
                if (progressDelegate != null)
                {
                    string errorMessage = null;
                    if (folderInfo != null)
                        errorMessage = string.Format("{0}: {1}", folderInfo.Path, ex.Message);
                    else if (folderName != null)
                        errorMessage = string.Format("{0}: {1}", folderName, ex.Message);
                    else
                        errorMessage = ex.Message;
                    progressDelegate(visitedFolders.Count, null, ref cancel, errorMessage);
                }
                // do not throw if folder information is missing, as this will terminate the whole crawl for one exception
                Logger.Log(ex, Logger.LogLevel.Informational);
            }

            return rowData;
        }
    }
}
