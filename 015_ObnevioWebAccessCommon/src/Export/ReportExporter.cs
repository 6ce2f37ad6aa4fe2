/*
 * Builds a report file of repository entries as an HTML table, HTML list, tab-separated text, JSON
 * or an Excel workbook. ExportWorker is the only entry point. It picks the extension and builds
 * the temp path. For every type except Excel it opens a UTF-16 writer. It then fetches rows
 * through GetReportRows and checks for cancellation. Next it swaps column names for display names
 * and calls WriteHeader, RenderResults and WriteFooter in that order. GetReportRows first counts
 * folders into m_totalFolderCount, which the UpdateFolderCrawlingProgress callback reads while
 * listings run, and it fills the aggregates that ConvertToRows turns into extra rows. All members
 * share the per-run fields set at the start of ExportWorker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.IO;
using System.Collections;
using System.Data;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using OpenXmlPowerTools;
using static Obnevio.WebAccess.Common.Listings;
using Obnevio.WebAccess.Resources;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common.Export
{
    /// <summary>
    /// Per-run state lives in fields that ExportWorker sets and the other members read, so calls on
    /// one instance must not overlap. m_totalFolderCount and m_extension are only reset on some
    /// paths, so a reused instance can carry their old values into the next run.
    /// </summary>
    public class ReportExporter
    {

        #region Variables Members
        /// <summary>
        /// Taken from the export arguments on each run; it supplies the session, field properties,
        /// caches and locale for every later step.
        /// </summary>
        [NonSerialized] private WARepository m_repo;
        /// <summary>
        /// The options object from the arguments, not a copy, so changes made to it here (the
        /// parent folder id) are visible to whoever holds the same arguments.
        /// </summary>
        [NonSerialized] private ExportReportOptions m_reportOptions;
        /// <summary>
        /// Stays null for Excel reports; every other renderer, WriteHeader and WriteFooter write
        /// through it.
        /// </summary>
        [NonSerialized] private TextWriter m_reportWriter;
        /// <summary>
        /// Computed once per run; both the text writer and the Excel writer target this path, and
        /// ExportWorker returns it when the run finishes.
        /// </summary>
        [NonSerialized] private string m_reportFilePath;
        /// <summary>
        /// Passed on to the Listings calls; null when the export runs without an export task, in
        /// which case cancellation is checked through WATaskManager instead.
        /// </summary>
        [NonSerialized] private ExportEntry m_exportOperation;
        /// <summary>Total count of folder, used for progress meter</summary>
        [NonSerialized] public int m_totalFolderCount = 1;
        /// <summary>The report extension, used for naming purposes</summary>
        [NonSerialized] public String m_extension = "";
        public string RepositoryName { get; set; }
        public int EntryID { get; set; }
        #endregion

        #region Static Methods
        /// <summary>
        /// Returns an absolute path to the report file on the server. See <see cref="m_extension"/>
        /// for naming rules.
        /// </summary>
        /// <param name="repo">the repository to search for the file</param>
        /// <param name="token">the token of the file</param>
        /// <param name="extension">the expect extension of the file</param>
        /// <returns>the expected file location</returns>
        public static String GetReportFilePath(WARepository repo, Token token, String extension)
        {
            // The name joins the session id, the token and the extension, so different sessions or
            // tokens get different files; for example a SafeSessionID of "S1", a token rendering
            // as "T9" and ".csv" give <temp>\Exports\report_S1_T9.csv.
            return Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Exports", "report_" + repo.SafeSessionID + "_" + token + extension);

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// ExportReport handlers whena  request to export a batch of entries.
        /// Entries are handled sequentially
        /// </summary>
        /// <param name="arguments">requesting arguments. IN</param>
        /// <param name="token">token for the file. IN</param>
        /// <param name="exportOperation">the export operation. May be null if processed without a task</param>
        public String ExportWorker(ExportEntryArgs arguments, Token token, ExportEntry exportOperation)
        {
            // The finally block closes the writer on every exit, including the early cancellation
            // returns and exceptions.
            try
            {
                m_repo = arguments.WARepository;
                m_reportOptions = arguments.ReportOptions;
                m_exportOperation = exportOperation;

                // There is no default branch: an unlisted type keeps whatever m_extension already
                // holds, and RenderResults later throws ArgumentException for it.
                switch (m_reportOptions.m_listingType)
                {
                    case GenerateReportListingType.HTML_TABLE:
                    case GenerateReportListingType.HTML_LIST:
                        m_extension = ".htm";
                        break;
                    case GenerateReportListingType.CSV:
                        m_extension = ".csv";
                        break;
                    case GenerateReportListingType.JSON:
                        m_extension = ".json";
                        break;
                    case GenerateReportListingType.EXCEL:
                        m_extension = ".xlsx";
                        break;
                }
                // The path must exist before the writer is opened and before RenderExcelResults,
                // which writes to it directly.
                m_reportFilePath = GetReportFilePath(m_repo, token, m_extension);

                // Excel is written in one step by SpreadsheetWriter at the same path, so no text
                // writer is opened for it.
                if (m_reportOptions.m_listingType != GenerateReportListingType.EXCEL)
                {
                    // The append flag is false, so an existing file at this path is overwritten;
                    // Encoding.Unicode is UTF-16, which matches the charset declared in the HTML
                    // header.
                    m_reportWriter = new StreamWriter(m_reportFilePath, false, System.Text.Encoding.Unicode);
                }

                // GetReportRows also processes the aggregates in this same list and may insert an
                // empty entry at its front, so ConvertToRows below must run after it.
                ListingDatum data = GetReportRows(m_reportOptions.Aggregates);
                if (m_exportOperation != null)
                {
                    // Rows are already fetched at this point, so the status moves from folder
                    // progress to the writing phase and the per-item names are cleared.
                    m_exportOperation.Status.CompletionMessage = StringTable.GetString("WRITING_FILE");
                    m_exportOperation.Status.CurrentItemName = "";
                    m_exportOperation.Status.CurrentItemPath = "";

                    // check to see if the exporting has been cancelled.  If it has, just get out
                    if (m_exportOperation.IsCanceled())
                        return "";
                }
                else
                {
                    // if we are not dealing with an export, see if the task has been cancelled.
                    if (WATaskManager.IsTaskCanceled(m_repo, token))
                        return "";
                }

                // The header goes out only after the cancellation checks, so a cancelled run
                // returns "" and leaves the created file with no content written.
                WriteHeader();

                // Turns the per-column aggregates, now holding results, into extra text rows that
                // each renderer appends after the data.
                List<List<string>> aggregateData = ConvertToRows(m_reportOptions.Aggregates);

                // Get field properties
                System.Collections.Generic.Dictionary<string, PropertyCollection> fieldProperties = m_repo.FieldProperties;

                // Localize field names as display names
                for (int columnIndex = 0; columnIndex < data.columnNames.Length; ++columnIndex)
                {
                    // A display name is only looked up for non-null column names that have field
                    // properties; any other column keeps its raw name.
                    string fieldDisplayName = null;
                    if (data.columnNames[columnIndex] != null && fieldProperties.ContainsKey(data.columnNames[columnIndex]))
                        fieldDisplayName = (MetadataUtility.getDisplayName(data.columnNames[columnIndex], fieldProperties, arguments.WARepository));

                    // An empty or null display name never replaces the existing column name.
                    if ((fieldDisplayName != null) && (fieldDisplayName.Length > 0))
                        data.columnNames[columnIndex] = fieldDisplayName;
                }

                // Dispatches on the listing type; for Excel this also writes the whole file.
                RenderResults(data, aggregateData);

                // Closes the HTML document or flushes the text writer; nothing happens for Excel.
                WriteFooter();

            }
            finally
            {
                // Null for Excel, so only text reports are closed here; closing also flushes
                // anything still buffered.
                if (m_reportWriter != null)
                    m_reportWriter.Close();
            }
            // Only reached when the run was not cancelled; callers can tell a cancellation by the
            // empty string returned above.
            return m_reportFilePath;
        }

        /// <summary>
        /// Gets the rows listings. Will update <see cref="m_exportOperation"/> with current file being exporting and the percentage.
        /// </summary>
        /// <returns>A datum with rows of data</returns>
        private ListingDatum GetReportRows(List<Aggregate[]> aggregates)
        {
            // Stays null unless one of the branches below assigns it.
            ListingDatum data = null;
            // Every listing call that takes this delegate reports progress against
            // m_totalFolderCount, which is why each branch computes the count before it calls
            // Listings.
            Listings.FolderCrawledDelegate crawler = new Listings.FolderCrawledDelegate(UpdateFolderCrawlingProgress);
            // Passed by ref to most listing calls, so it may be replaced; its final Count is what
            // the aggregate list is aligned against at the end.
            List<NewXmlColumnInstance> columns = m_reportOptions.m_columns;

            // Single-listing mode sends every id to one listing call instead of branching on the
            // first id.
            if (m_reportOptions.m_useSingleListing)
            {
                if (m_reportOptions.m_includeSubfolders)
                {
                    // Reset to 0 and summed per id: each folder or shortcut adds 1 plus
                    // CountChildFolders. For example, a folder whose info is a FolderInfo with 3
                    // direct child folders adds 1 + (1 + 3) = 5. With no folder ids the count
                    // stays 0, which the progress callback raises to 1.
                    m_totalFolderCount = 0;
                    foreach (int entryId in m_reportOptions.m_ids)
                    {
                        // Get folder count
                        EntryInfo entry = Entry.GetEntryInfo(entryId, m_repo.Session);
                        if (entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.Shortcut)
                        {
                            ++m_totalFolderCount;
                            m_totalFolderCount += CountChildFolders(entry);
                        }
                    }
                }

                data = Listings.GetSingleEntryListingForPrint(m_repo, m_reportOptions.m_ids, m_reportOptions.m_listingFilter,
                    columns, m_reportOptions.m_includeSubfolders, crawler, m_exportOperation);

            }
            else
            {
                // Only the first id picks the branch below, so m_ids must hold at least one
                // element or this throws IndexOutOfRangeException.
                int entryId = m_reportOptions.m_ids[0];
                // Ids from 1 upward with no search handle are ordinary entries; special entries
                // are matched in the later branches.
                if (entryId >= 1 && String.IsNullOrEmpty(m_reportOptions.m_searchHandle))
                {
                    EntryInfo entry = Entry.GetEntryInfo(entryId, m_repo.Session);
                    // Counts only the entry and its direct child folders (2 direct subfolders give
                    // 3); without subfolders the count keeps its previous value, 1 on a new
                    // instance.
                    if (m_reportOptions.m_includeSubfolders)
                        m_totalFolderCount = CountChildFolders(entry);

                    // Are we in child mode (note that we do not follow shortcuts)
                    if (m_reportOptions.m_ids.Length == 1)
                    {
                        // A single folder or shortcut becomes the parent folder, which makes the
                        // next test true and selects the child listing of that folder.
                        if (entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.Shortcut)
                            m_reportOptions.m_parentFolderId = m_reportOptions.m_ids[0];
                    }

                    // Child mode lists the folder's contents; any other case (several ids, or one
                    // non-folder id that is not the parent) lists each id by lineage.
                    if (m_reportOptions.m_ids.Length == 1 && m_reportOptions.m_ids[0] == m_reportOptions.m_parentFolderId)
                    {
                        // With subfolders the listing descends below the direct children,
                        // otherwise only the direct children are listed.
                        ListingDepth depth = ((m_reportOptions.m_includeSubfolders) ? ListingDepth.ChildAndDescendants : ListingDepth.Child);

                        data = Listings.GetEntryListingToPrint(m_repo, m_reportOptions.m_ids[0], m_reportOptions.m_listingFilter, ref columns, depth, crawler, m_exportOperation);
                    }
                    else
                    {
                        // Lineage depth is used because these ids are listed as entries themselves
                        // rather than as a folder to open.
                        ListingDepth depth = ((m_reportOptions.m_includeSubfolders) ? ListingDepth.LineageAndDescendants : ListingDepth.Lineage);
                        foreach (int id in m_reportOptions.m_ids)
                        {
                            EntryListingDatum entryData = Listings.GetEntryListingToPrint(m_repo, id, m_reportOptions.m_listingFilter, ref columns, depth, crawler, m_exportOperation);

                            // The first id's listing becomes the result and each later one is
                            // merged into it by Combine, so the order of rows follows the order of
                            // the ids.
                            if (data == null)
                                data = entryData;
                            else
                                data.Combine(entryData);
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(m_reportOptions.m_searchHandle))
                {
                    // The folder count is only needed when subfolders are crawled; otherwise it
                    // keeps its previous value.
                    if (m_reportOptions.m_includeSubfolders)
                    {
                        Search search = m_repo.SearchCache.GetSearch(m_reportOptions.m_searchHandle);

                        m_totalFolderCount = 0;
                        // Streamed searches are listed through SingleEntryListing with
                        // EntryListingSettings, and the others through the search's own result
                        // listing with SearchListingSettings, so the settings type must match that
                        // choice.
                        bool streamingResults = m_repo.SearchCache.GetSearchInfo(m_reportOptions.m_searchHandle).StreamedResults;

                        EntryListingBaseSettings settings;
                        if (streamingResults)
                            settings = new EntryListingSettings();
                        else
                            settings = new SearchListingSettings();

                        // Only folder-type entries are requested, with the id and type columns
                        // that the counting loop below reads.
                        settings.EntryFilter = EntryTypeFilter.FilterFolder;
                        settings.AddColumn(SystemColumn.EntryId);
                        settings.AddColumn(SystemColumn.EntryType);
                        EntryListingBase listing = null;
                        try
                        {
                            if (streamingResults)
                            {
                                // For streaming searchs
                                int maxRowCount = 40; // We can safely just get the first 40. Querying more streams the results too much.

                                // The list is pre-filled with 40 empty hit objects because
                                // GetRankedSearchHits is handed the list itself along with the row
                                // count to fill.
                                var list = new List<RankedSearchHit>(maxRowCount);
                                for (int i = 0; i < maxRowCount; ++i)
                                {
                                    list.Add(new RankedSearchHit());
                                }
                                search.GetRankedSearchHits(list, 0, 0, maxRowCount, RankedSearchHitOptions.None);
                                var entryIdsForListing = new List<int>();

                                foreach (var rankedSearchHit in list)
                                {
                                    // Only hits with a positive entry id are listed; null hits and
                                    // those with no positive id are dropped.
                                    if (rankedSearchHit == null || rankedSearchHit.EntryId <= 0)
                                        continue;

                                    entryIdsForListing.Add(rankedSearchHit.EntryId);
                                }
                                // Create listings for repository that has the streaming results.
                                listing = new SingleEntryListing(entryIdsForListing, (EntryListingSettings)settings, m_repo.Session);


                            }
                            else
                            {
                                listing = search.GetResultListing((SearchListingSettings)settings);
                            }
                            // GetDatum takes 1-based row numbers, hence rowNumber + 1 throughout.
                            for (int rowNumber = 0; rowNumber < listing.RowCount; ++rowNumber)
                            {
                                EntryType entryType = (EntryType)listing.GetDatum(rowNumber + 1, SystemColumn.EntryType);
                                if (entryType == EntryType.Folder || entryType == EntryType.Shortcut)
                                {
                                    // The type from the listing is checked again on the fetched
                                    // EntryInfo before the entry counts toward the folder total.
                                    EntryInfo entry = Entry.GetEntryInfo((int)listing.GetDatum(rowNumber + 1, SystemColumn.EntryId), m_repo.Session);
                                    if (entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.Shortcut)
                                    {
                                        // Get folder count.
                                        ++m_totalFolderCount;
                                        m_totalFolderCount += CountChildFolders(entry);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The finally block disposes the listing even when a lookup throws
                            // while counting.
                            if (listing != null)
                            {
                                listing.Dispose();
                            }
                        }
                    }

                    // Are we in child mode (note that we do not follow shortcuts)
                    if (m_reportOptions.m_ids.Length == 1 && entryId != (int)SpecialEntry.SearchWindow && IsFolder(entryId))
                    {
                        ListingDepth depth = ((m_reportOptions.m_includeSubfolders) ? ListingDepth.ChildAndDescendants : ListingDepth.Child);

                        data = Listings.GetEntryListingToPrint(m_repo, m_reportOptions.m_ids[0], m_reportOptions.m_listingFilter, ref columns, depth, crawler, m_exportOperation);
                    }
                    else
                    {
                        // Every other search case lists the search results, using the options'
                        // sort column and order.
                        data = Listings.GetSearchListingToPrint(m_repo, m_reportOptions.m_searchHandle, m_reportOptions.m_listingFilter,
                            m_reportOptions.m_sortColumn, m_reportOptions.m_sortIsAsc, ref columns, m_reportOptions.m_includeSubfolders, crawler, m_exportOperation);
                    }
                }
                else if (entryId == (int)SpecialEntry.RecycleBin)
                {
                    // Recycle bin rows go through the crawler, but the folder count is not
                    // computed for them, so progress is measured against the previous count.
                    data = Listings.GetRecyclebinEntryListingToPrint(m_repo, m_reportOptions.m_sortColumn, m_reportOptions.m_sortIsAsc, ref columns, crawler, m_exportOperation);
                }
                else if (entryId == (int)SpecialEntry.RecentEntries)
                {
                    // Recent entries and documents in use take no crawler or export operation, so
                    // they report no progress or cancellation during the listing.
                    data = Listings.GetRecentDocumentsListingToPrint(m_repo, m_reportOptions.m_sortColumn, m_reportOptions.m_sortIsAsc, ref columns);
                }
                else if (entryId == (int)SpecialEntry.RecentlyLockedDocs)
                {
                    data = Listings.GetDocsInUseListingToPrint(m_repo, m_reportOptions.m_sortColumn, m_reportOptions.m_sortIsAsc, ref columns);
                }
                else if (entryId == (int)SpecialEntry.StarredEntries)
                {
                    // The same counting pattern as the search branch, applied to the user's
                    // starred entries.
                    if (m_reportOptions.m_includeSubfolders)
                    {
                        m_totalFolderCount = 0;
                        EntryListingSettings settings = new EntryListingSettings();
                        settings.EntryFilter = EntryTypeFilter.FilterFolder;
                        settings.AddColumn(SystemColumn.EntryId);
                        settings.AddColumn(SystemColumn.EntryType);
                        using (UserAreaEntryListing listing = m_repo.StarredEntries.GetEntryListing(settings))
                        {
                            for (int rowNumber = 0; rowNumber < listing.RowCount; ++rowNumber)
                            {
                                EntryType entryType = (EntryType)listing.GetDatum(rowNumber + 1, SystemColumn.EntryType);
                                if (entryType == EntryType.Folder || entryType == EntryType.Shortcut)
                                {
                                    EntryInfo entry = Entry.GetEntryInfo((int)listing.GetDatum(rowNumber + 1, SystemColumn.EntryId), m_repo.Session);
                                    if (entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.Shortcut)
                                    {
                                        // Get folder count.
                                        ++m_totalFolderCount;
                                        m_totalFolderCount += CountChildFolders(entry);
                                    }
                                }
                            }
                        }
                    }

                    data = Listings.GetStarredItemsListingToPrint(m_repo, m_reportOptions.m_sortColumn, m_reportOptions.m_sortIsAsc, ref columns, m_reportOptions.m_includeSubfolders, crawler, m_exportOperation);
                }
                else if (entryId == (int)SpecialEntry.RecordsView)
                {
                    // The listing filter is appended to the view's command with " & ", so a
                    // command C and a filter F run as "C & F".
                    String searchCommand = Listings.GetRecordsViewSearchCommand(m_reportOptions.m_subview, m_repo.SessionAdapter.GetSessionLocale());
                    if (!String.IsNullOrEmpty(m_reportOptions.m_listingFilter))
                        searchCommand += " & " + m_reportOptions.m_listingFilter;
                    Search search = new Search(m_repo.Session, searchCommand);
                    // The search is started before the listing call so its summary statistics can
                    // size the progress total.
                    search.BeginRun(true);
                    SearchStatistics stats = search.GetSummaryStats();
                    // At least 1, so a view with no folders still gives a usable total.
                    m_totalFolderCount = Math.Max(stats.FolderCount, 1);
                    data = Listings.GetRecordsViewListingToPrint(m_repo, m_reportOptions.m_sortColumn, m_reportOptions.m_sortIsAsc, ref columns, m_reportOptions.m_subview,
                        m_reportOptions.m_listingFilter, search, m_reportOptions.m_includeSubfolders, crawler, m_exportOperation);
                }

                // A single empty aggregate array is inserted at index 0 when there are fewer
                // aggregate arrays than columns. For example, 4 columns and 3 arrays become 4
                // arrays, with the first one empty. Only one array is inserted, whatever the
                // shortfall, and only in this non-single branch.
                if (aggregates.Count < columns.Count)
                {
                    // Add empty column at the beginning for the icon
                    aggregates.Insert(0, new Aggregate[0]);
                }
            }

            // Process aggregates
            ProcessAggregates(data, aggregates);

            // The aggregates were processed against this data just before the return, so their
            // results are ready for ConvertToRows.
            return data;
        }

        /// <summary>
        /// For a FolderInfo this returns 1 plus its direct child folders only (EntryDepth.Direct),
        /// so 2 direct subfolders give 3; any other EntryInfo gives 0.
        /// </summary>
        private int CountChildFolders(EntryInfo entry)
        {
            FolderInfo folder = entry as FolderInfo;
            if (folder != null)
            {
                var stats = folder.GetStatistics(EntryDepth.Direct);
                return 1 + stats.ChildFolderCount;
            }

            return 0;
        }

        /// <summary>
        /// Shortcuts count as folders here too; each call costs one entry lookup in the repository.
        /// </summary>
        private bool IsFolder(int entryId)
        {
            EntryInfo entry = Entry.GetEntryInfo(entryId, m_repo.Session);
            return entry.EntryType == EntryType.Folder || entry.EntryType == EntryType.Shortcut;
        }

        /// <summary>
        /// Process the aggregates for the data
        /// </summary>
        /// <param name="data">the rows of data</param>
        /// <param name="cols">the aggregate columns</param>
        private void ProcessAggregates(ListingDatum data, List<Aggregate[]> cols)
        {
            // Aggregate array i belongs to raw column i, and each aggregate in it sees that
            // column's value from every raw row. Empty arrays, such as the inserted icon column,
            // process nothing, and every raw row needs at least cols.Count values.
            for (int i = 0; i < cols.Count; ++i)
            {
                foreach (Aggregate agg in cols[i])
                {
                    foreach (object[] row in data.rawResult)
                    {
                        agg.Process(row[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the header based on the type of report being generated. <see cref="ExportReportOptions.m_listingType"/>
        /// </summary>
        private void WriteHeader()
        {
            // Only HTML reports get a header; its body tag calls bodyOnLoad, which is defined by
            // the script WriteFooter adds.
            switch (m_reportOptions.m_listingType)
            {
                case GenerateReportListingType.HTML_TABLE:
                case GenerateReportListingType.HTML_LIST:
                    m_reportWriter.Write(
                            // Unicode cannot be denoted within the metatag, as the string is fetched already decoded
                                $@"<html><head><title></title>
                                <STYLE type=""text/css"">
                                body, table {{ font-family: Arial, Sans-Serif; }}
                                table {{ border: 1px solid #AAAAAA; }}
                                td, th{{ border-right: 1px solid #AAAAAA; border-bottom: 1px solid #AAAAAA; }}
                                th {{ background-color: #DDDDDD; }}
                                .Alt{{ background-color: #F8F8F8; }}
                                span.CHClass {{ font-weight : bold; }}
                                </STYLE>
                                <meta charset=""UTF-16"">
                                </head><body dir=""{StringTable.GetString("_DIRECTION")}"" onLoad=bodyOnLoad()>"
                    );
                    break;
                case GenerateReportListingType.CSV:
                case GenerateReportListingType.JSON:
                case GenerateReportListingType.EXCEL:
                    break;
            }
        }

        /// <summary>
        /// Writes the end of the report. Includes a print JS function for html pages only
        /// </summary>
        private void WriteFooter()
        {
            // The HTML branch closes the body, adds the print script and closes the document; CSV
            // and JSON only flush, and Excel has no writer to touch.
            switch (m_reportOptions.m_listingType)
            {
                case GenerateReportListingType.HTML_TABLE:
                case GenerateReportListingType.HTML_LIST:
                    //the following script is generated on the server and is only used to trigger print on this html page
                    m_reportWriter.Write("</body>");
                    // The print dialog opens 100 ms after the page has loaded.
                    m_reportWriter.Write("<script>function bodyOnLoad() { setTimeout(function() { window.print(); }, 100) }</script>");
                    m_reportWriter.Write("</html>");
                    break;
                case GenerateReportListingType.CSV:
                case GenerateReportListingType.JSON:
                    m_reportWriter.Flush();
                    break;
                case GenerateReportListingType.EXCEL:
                    break;
            }
        }

        /// <summary>
        /// Writes a row of data into the report based on the report type <see cref="ExportReportOptions.m_listingType"/>
        /// </summary>
        /// <param name="data">the rows of data. Assume it is in order of headers</param>
        /// <param name="aggregateData">the aggregate data to write seperately</param>
        private void RenderResults(ListingDatum data, List<List<String>> aggregateData)
        {
            // The default branch throws only after WriteHeader has already run for this type.
            switch (m_reportOptions.m_listingType)
            {
                case GenerateReportListingType.HTML_TABLE:
                    RenderHtmlTableResults(data, aggregateData);
                    break;
                case GenerateReportListingType.HTML_LIST:
                    RenderHtmlListResults(data, aggregateData);
                    break;
                case GenerateReportListingType.CSV:
                    RenderCsvResults(data, aggregateData);
                    break;
                case GenerateReportListingType.JSON:
                    RenderJsonResults(data, aggregateData);
                    break;
                case GenerateReportListingType.EXCEL:
                    RenderExcelResults(data, aggregateData);
                    break;
                default:
                    throw new ArgumentException("unknown report type: " + m_reportOptions.m_listingType);
            }
        }

        /// <summary>
        /// Cells are right-aligned for right-to-left text and left-aligned otherwise, decided by
        /// the "_DIRECTION" string being "rtl".
        /// </summary>
        public void RenderHtmlTableResults(ListingDatum data, List<List<String>> aggregateData)
        {
            String align = (StringTable.GetString("_DIRECTION") == "rtl") ? "right" : "left";

            m_reportWriter.Write("<table cellpadding=3 cellspacing=0>");
            m_reportWriter.Write("<tr>");
            for (int i = 0; i < data.columnNames.Length; i++)
            {
                m_reportWriter.Write(String.Format("<th align={0}>{1}</th>", align, HttpUtility.HtmlEncode(data.columnNames[i])));
            }
            m_reportWriter.Write("</tr>\n");

            // Rows alternate starting with a plain row, so the second, fourth and later rows get
            // the Alt class.
            bool evenRow = true;
            // Print out row data.
            foreach (string[] row in data.result)
            {
                if (!evenRow)
                {
                    m_reportWriter.Write("<tr class=Alt>");
                }
                else
                {
                    m_reportWriter.Write("<tr>");
                }

                for (int i = 0; i < data.columnNames.Length; i++)
                {
                    // Values are HTML-encoded before insertion; an empty result is replaced with
                    // &nbsp; so every cell has content.
                    string cell = HttpUtility.HtmlEncode(row[i]);
                    if (String.IsNullOrEmpty(cell))
                    {
                        cell = "&nbsp;";
                    }
                    // The options' formatter receives the encoded cell as {0} and a style
                    // attribute as {1}, which right-aligns numeric columns and is empty for all
                    // others.
                    m_reportWriter.Write(String.Format(m_reportOptions.m_tableCellFormatter, cell, (data.isNumeric[i]) ? "style=\"text-align:right\"" : ""));
                }
                m_reportWriter.Write("</tr>\n");

                evenRow = !evenRow;
            }
            // Aggregate rows continue the alternation where the data stopped. For example, after 3
            // data rows the first aggregate row gets Alt. Their cells are never right-aligned, and
            // a row has only as many cells as ConvertToRows produced for it.
            foreach (List<String> row in aggregateData)
            {
                if (!evenRow)
                {
                    m_reportWriter.Write("<tr class=Alt>");
                }
                else
                {
                    m_reportWriter.Write("<tr>");
                }
                foreach (string cell in row)
                {
                    string value = HttpUtility.HtmlEncode(cell);
                    if (String.IsNullOrEmpty(value))
                    {
                        value = "&nbsp;";
                    }
                    m_reportWriter.Write(String.Format(m_reportOptions.m_tableCellFormatter, value, ""));
                }
                m_reportWriter.Write("</tr>\n");
                evenRow = !evenRow;
            }
            m_reportWriter.Write("</table>");
        }

        /// <summary>
        /// Each entry becomes one line per column, built by the row formatter with the encoded
        /// column name as {0} and the encoded value as {1}, and each entry ends with a line break;
        /// aggregate rows are not written in this format.
        /// </summary>
        public void RenderHtmlListResults(ListingDatum data, List<List<String>> aggregateData)
        {
            // Print out row data.
            foreach (string[] row in data.result)
            {
                for (int i = 0; i < data.columnNames.Length; i++)
                {
                    m_reportWriter.Write($"{string.Format(m_reportOptions.m_listingRowFormatter, HttpUtility.HtmlEncode(data.columnNames[i]), HttpUtility.HtmlEncode(row[i]))}");
                }
                m_reportWriter.Write("<br />\n");
            }

        }

        /// <summary>
        /// Each row becomes a dictionary keyed by column name, so if two columns share a name the
        /// later value overwrites the earlier one; aggregates are not included.
        /// </summary>
        public void RenderJsonResults(ListingDatum data, List<List<String>> aggregateData)
        {
            List<Dictionary<string, string>> lines = new List<Dictionary<string, string>>();
            foreach (string[] row in data.result)
            {
                var csvData = new Dictionary<string, string>();
                for (int i = 0; i < data.columnNames.Length; i++)
                {
                    csvData[data.columnNames[i]] = row[i];
                }
                lines.Add(csvData);
            }

            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();
            // 104857600 is 100 × 1048576 characters; larger output makes Serialize throw instead
            // of writing.
            javaScriptSerializer.MaxJsonLength = 104857600;

            String json = javaScriptSerializer.Serialize(lines);

            m_reportWriter.Write(json);

        }

        /// <summary>
        /// Fields are separated by tabs, with a tab after every field including the last. Null or
        /// empty values write nothing but still get their tab, so the columns stay aligned.
        /// </summary>
        public void RenderCsvResults(ListingDatum data, List<List<String>> aggregateData)
        {
            for (int i = 0; i < data.columnNames.Length; i++)
            {
                string columnString = data.columnNames[i];
                m_reportWriter.Write(EscapeCsvString(columnString));
                m_reportWriter.Write("\t");
            }
            m_reportWriter.Write("\n");

            // Print out row data.
            foreach (string[] row in data.result)
            {
                for (int i = 0; i < data.columnNames.Length; i++)
                {
                    string columnString = row[i];
                    if (!String.IsNullOrEmpty(columnString))
                    {
                        // Remove new line characters
                        columnString = columnString.Replace("\r", "");
                        // Line breaks inside values are removed so each entry stays on one line of
                        // the file.
                        columnString = columnString.Replace("\n", "");
                        m_reportWriter.Write(EscapeCsvString(columnString));
                    }
                    m_reportWriter.Write("\t");
                }
                m_reportWriter.Write("\n");
            }

            // Aggregate lines are joined with ", " instead of tabs and come after all data rows.
            foreach (List<String> lines in aggregateData)
            {
                m_reportWriter.Write(String.Join(", ", lines) + "\n");
            }
        }

        /// <summary>
        /// Each displayed string becomes a cell, and a typed value from the raw row replaces it
        /// where one exists. rawResult may be missing or shorter than result, in which case the row
        /// keeps its strings.
        /// </summary>
        public void RenderExcelResults(ListingDatum data, List<List<String>> aggregateData)
        {
            ISessionLocale locale = m_repo.SessionAdapter.GetSessionLocale();
            List<RowDfn> rows = new List<RowDfn>();
            for (int rowIndex = 0; rowIndex < data.result.Length; ++rowIndex)
            {
                string[] row = data.result[rowIndex];
                object[] rawRow = null;

                if (data.rawResult != null && data.rawResult.Length > rowIndex)
                    rawRow = data.rawResult[rowIndex];

                List<CellDfn> cells = new List<CellDfn>();
                for (int columnIndex = 0; columnIndex < data.columnNames.Length; ++columnIndex)
                {
                    object cellData = null;
                    String dataStr = row[columnIndex];

                    CellDataType dataType = CellDataType.String;
                    if ((rawRow != null) && rawRow.Length > columnIndex)
                    {
                        // Typed conversion is skipped when the displayed text is null or contains
                        // a semicolon; such cells keep the displayed string.
                        if (dataStr != null && dataStr.IndexOf(';') < 0)
                        {
                            if (rawRow[columnIndex] is DateTime)
                            {
                                DateTime columnDateVal = (DateTime)rawRow[columnIndex];
                                // For field columns the template field's type picks the format:
                                // date-only for Date fields and the full date and time otherwise;
                                // non-field dates are first converted to local time.
                                if (data.isField[columnIndex])
                                {
                                    if (m_repo.FieldCache.RetrieveTemplateField(m_repo, data.columnNames[columnIndex]).FieldType == FieldType.Date)
                                        cellData = locale.Format(columnDateVal, LocaleFormat.Date);
                                    else
                                        cellData = locale.Format(columnDateVal, LocaleFormat.FullDateTime);
                                }
                                else
                                {
                                    cellData = locale.Format(locale.ToLocalTime(columnDateVal), LocaleFormat.FullDateTime);
                                }
                            }
                            else if ((rawRow[columnIndex] is Int32) || (rawRow[columnIndex] is Int32) || (rawRow[columnIndex] is Double) || (rawRow[columnIndex] is Decimal))
                            {
                                // Numeric raw values become Number cells, formatted for the
                                // session locale, only when the column is flagged numeric;
                                // otherwise the displayed string is used.
                                if (data.isNumeric[columnIndex])
                                {
                                    dataType = CellDataType.Number;
                                    if (rawRow[columnIndex] != null)
                                    {
                                        cellData = MetadataUtility.LocalizeSessionLocaleNumber(rawRow[columnIndex].ToString(), m_repo);
                                    }
                                    else
                                        cellData = rawRow[columnIndex];
                                }
                            }
                        }
                    }
                    if (cellData == null)
                        cellData = dataStr;

                    // A null value is written as an empty string so every cell holds text or a
                    // number.
                    cells.Add(new CellDfn() { Value = cellData ?? "", CellDataType = dataType });
                }
                rows.Add(new RowDfn() { Cells = cells });
            }
            // Aggregate cells are given no data type and are appended after all data rows.
            IEnumerable<RowDfn> aggregateRows = aggregateData.Select(row => new RowDfn()
            {
                Cells = row.Select(cell => new CellDfn()
                {
                    Value = cell
                })
            });
            rows = rows.Concat(aggregateRows).ToList();
            WorkbookDfn workbook = new WorkbookDfn();
            // The single worksheet uses the column names, already replaced by display names in
            // ExportWorker, as bold headings.
            workbook.Worksheets = new WorksheetDfn[] { new WorksheetDfn() { Name = "Obnevio Report", ColumnHeadings = data.columnNames.Select(name => new CellDfn() { Value = name, Bold = true }), Rows = rows } };
            SpreadsheetWriter.Write(m_reportFilePath, workbook);
        }

        /// <summary>
        /// Input arrays are per column, and output list k collects the k-th non-empty aggregate of
        /// each column at that column's index. For example, arrays [], [Sum 10, Avg 5] and [Sum 3]
        /// give ["", "Sum: 10", "Sum: 3"] and ["", "Avg: 5"]. Lists are only padded up to their
        /// last set index.
        /// </summary>
        private List<List<String>> ConvertToRows(IEnumerable<Aggregate[]> aggregates)
        {
            List<List<String>> result = new List<List<string>>();
            int rowIndex = -1;
            foreach (Aggregate[] row in aggregates)
            {
                ++rowIndex;
                int colIndex = -1;
                foreach (Aggregate agg in row)
                {
                    ++colIndex;
                    // Aggregates with no result are skipped, but colIndex has already advanced, so
                    // the next aggregate keeps its own position.
                    if (String.IsNullOrEmpty(agg.Result))
                    {
                        continue;
                    }
                    List<String> cols;
                    if (colIndex < result.Count)
                    {
                        cols = result[colIndex];
                    }
                    else
                    {
                        // When colIndex is past the end of result, a new list is appended rather
                        // than inserted at that index.
                        result.Add(cols = new List<string>());
                    }
                    // Padding with empty strings puts the value in the slot for this column,
                    // leaving blanks for columns without one.
                    while (cols.Count <= rowIndex)
                    {
                        cols.Add("");
                    }
                    string cellValue = $"{agg.Label}: {agg.Result}";
                    cols[rowIndex] = cellValue;
                }
            }
            return result;
        }

        /// <summary>
        /// Null or empty gives ""; values with a comma or quote are wrapped in quotes, with inner
        /// quotes doubled, so a"b becomes "a""b".
        /// </summary>
        private static string EscapeCsvString(string columnString)
        {
            if (String.IsNullOrEmpty(columnString))
            {
                return "";
            }
            if (columnString.Contains(",") || columnString.Contains("\""))
            {
                columnString = "\"" + columnString.Replace("\"", "\"\"") + "\"";
            }
            return columnString;
        }

        /// <summary>
        /// Update the export operation with the current folder processing
        /// </summary>
        /// <param name="pContext">the context of this operation and pass to the caller. Assumes a ExportOperation object</param>
        /// <param name="foldersProcessed">the folders processed so far</param>
        /// <param name="currentFolderPath">the current folder being processed</param>
        /// <param name="cancel">for info only. ignored by this function. A value of true is returned immediately if the task is cancelled, and lack of CancelTask will fail the task. Do not use this setting to indicate task failure because the task may not properly update its status</param>
        /// <param name="errorMessage">an error message if a warning message should be logged. If this is specified, the task's hasWarning will be set to true</param>
        private void UpdateFolderCrawlingProgress(Object pContext, int foldersProcessed,
            String currentFolderPath, ref bool cancel, string errorMessage)
        {
            // The context must be an ExportEntry or null; any other type makes this cast throw
            // InvalidCastException.
            ExportEntry exportOperation = (ExportEntry)pContext;
            int completion = 0;
            // The total is at least 1 so the division never divides by zero.
            int totalFolderCount = Math.Max(m_totalFolderCount, 1);
            if (foldersProcessed <= totalFolderCount)
            {
                // Truncated and capped at 99, for example 3 of 8 folders gives 37. When processed
                // exceeds the total, completion stays 0.
                completion = Math.Min((int)(foldersProcessed * 100.0 / totalFolderCount), 99);
            }

            if (exportOperation != null)
            {
                // Taking the maximum keeps the reported progress from ever moving backwards.
                exportOperation.Status.Completion = Math.Max(exportOperation.Status.Completion, completion);
                if (currentFolderPath != null)
                {
                    exportOperation.Status.CompletionMessage = string.Format(StringTable.GetString("CURRENT_FOLDER_FORMATTER"), currentFolderPath);

                }
                // State is saved before the cancellation check so the latest progress and message
                // are stored either way.
                exportOperation.SaveState();
                // Any incoming value of cancel is overwritten: false unless the export reports it
                // was cancelled. When there is no export operation, cancel is left untouched.
                cancel = false;
                if (exportOperation.IsCanceled())
                {
                    cancel = true;
                }
                // Because errorMessage is obscure and may not follow better practices suggested by this function, we turn on warning here so the task may be marked as having warnings
                if (errorMessage != null)
                {
                    // Each message raises the warning count and flags, and is written to the
                    // warning log.
                    exportOperation.Status.warningCount++;
                    exportOperation.Status.hasWarnings = true;
                    exportOperation.Status.hasWarningLog = true;
                    exportOperation.WriteToWarningLog(errorMessage);
                }
                // Runs on every callback with an export operation, whether cancelled or not, after
                // the state above has been updated.
                exportOperation.PingTask();
            }
        }
        #endregion
    }
}
