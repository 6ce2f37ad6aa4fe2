/*
 * Builds a metadata report from repository entries and writes it as an HTML table, an HTML list,
 * delimited text or an Excel workbook. GenerateReport first calls GetReportRows, which reads one
 * of four sources: the recycle bin, search results, the starred user area, or an explicit folder
 * plus entry ids. For each row it produces one ReportDatum per configured column, mostly through
 * GetEffectiveRowDatum, and when subfolders are included GetFolderRows walks child folders depth
 * first. RenderResults then hands the rows to the renderer chosen by the format string. The parent
 * operation is polled for cancellation throughout, and m_totalFolderCount, counted while listings
 * are gathered, is the denominator for the progress shown during recursion.
 */
using Obnevio.RepositoryAccess;
using Records = Obnevio.RepositoryAccess.Records;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace Obnevio.Client.ClientHelper
{
    /// <summary>
    /// Holds one report request and the state shared while it runs. The field cache and the folder
    /// total are filled during GetReportRows and read by later calls, so one instance serves one
    /// report.
    /// </summary>
    internal class MetadataReport
    {
        private Session m_session;
        private GenerateReportHelper m_parentOperation;

        /// <summary>
        /// Column order here is the order of every row array. Renderers index each row by column
        /// position, so every row must hold exactly m_columns.Count entries.
        /// </summary>
        private List<ColumnDef> m_columns;
        /// <summary>
        /// Applies only to the listing sources. When it is null the listing keeps its default
        /// order, and the recycle bin branch always asks for name order.
        /// </summary>
        private ColumnSpecifier m_sortColumn;
        /// <summary>
        /// Read only by the "Entries" source. Values of zero or below mean no folder listing is
        /// opened.
        /// </summary>
        private int m_folderId;
        /// <summary>
        /// The "Entries" source loops over this list, so it must not be null for that source. Each
        /// id becomes its own wrapper.
        /// </summary>
        private List<int> m_entryIds;
        /// <summary>
        /// Only the "Search" source reads results from it.
        /// </summary>
        private Search m_search;

        /// <summary>
        /// GetReportRows accepts "RecycleBin", "Search", "Entries" and "Starred". Any other value
        /// throws before a listing is opened.
        /// </summary>
        private string m_reportSource;
        /// <summary>
        /// RenderResults accepts "table", "list", "text" and "excel". Any other value throws
        /// ArgumentException.
        /// </summary>
        private string m_reportFormat;
        /// <summary>
        /// Affects only the HTML table renderer: it sets the header alignment and the body
        /// direction.
        /// </summary>
        private bool m_rtl;
        private bool m_sortAsc;
        private bool m_includeSubfolders;
        /// <summary>
        /// GetEffectiveRowDatum reads keys of the form "TemplateDisplayName_" plus a template id to
        /// override template names.
        /// </summary>
        private Dictionary<string, string> m_options;

        /// <summary>
        /// Caches Field.GetInfo results by field name for the life of the report, so each
        /// multi-value field is looked up once, not once per row.
        /// </summary>
        private Dictionary<string, FieldInfo> m_fieldCache = new Dictionary<string, FieldInfo>();
        /// <summary>
        /// Serves as the progress denominator in GetFolderRows. It starts at 1; the Search branch
        /// resets it to 0 before counting, while the other branches add to the starting 1.
        /// </summary>
        private int m_totalFolderCount = 1;

        /// <summary>
        /// Describes one report column: its header text, what it selects, and how renderers treat
        /// its values.
        /// </summary>
        public class ColumnDef
        {
            /// <summary>
            /// Header text. The Excel renderer also passes it to Field.GetInfo as the field name
            /// for date values in field columns.
            /// </summary>
            public string DisplayName;
            public ColumnSpecifier ColumnSpec;
            /// <summary>
            /// In Excel output, date values in columns with this set are typed by the field's own
            /// type, not by the system-column rules.
            /// </summary>
            public bool IsField;
            /// <summary>
            /// Right-aligns the cells of this column in the HTML table.
            /// </summary>
            public bool IsNumeric;
            /// <summary>
            /// Values are fetched from the entry's field values and joined with "; ". Excel writes
            /// them as text, never as typed values.
            /// </summary>
            public bool IsMultiValue;
        }

        /// <summary>
        /// Stores the arguments without validation. The lists and the dictionary are kept as
        /// references, so later changes by the caller are visible to the report.
        /// </summary>
        public MetadataReport(Session session, GenerateReportHelper parentOperation, List<ColumnDef> columns, ColumnSpecifier sortColumn,
            bool sortAsc, int folderId, List<int> entryIds, Search search, string reportSource, string reportFormat, bool rtl,
            bool includeSubfolders, Dictionary<string, string> options)
        {
            m_session = session;
            m_parentOperation = parentOperation;
            m_columns = columns;
            m_sortColumn = sortColumn;
            m_sortAsc = sortAsc;
            m_folderId = folderId;
            m_entryIds = entryIds;
            m_search = search;
            m_reportSource = reportSource;
            m_reportFormat = reportFormat;
            m_rtl = rtl;
            m_includeSubfolders = includeSubfolders;
            m_options = options;
        }

        /// <summary>
        /// Collects all rows before rendering. A cancellation during collection skips rendering
        /// entirely, so no output file is registered, and the output is always named "My Report"
        /// plus an extension.
        /// </summary>
        public void GenerateReport()
        {
            List<ReportDatum[]> data = GetReportRows();
            if (m_parentOperation.IsCanceled())
            {
                return;
            }

            RenderResults(data, "My Report");
        }

        /// <summary>
        /// Returns one ReportDatum array per entry. The recycle bin is handled on its own path; the
        /// other sources open listings with the configured columns plus helper columns, then
        /// process every listing, optionally recursing into folders. On cancellation it returns the
        /// rows collected so far.
        /// </summary>
        public List<ReportDatum[]> GetReportRows()
        {
            if (m_reportSource == "RecycleBin")
            {
                SortDirection dir = SortDirection.Ascending;
                if (m_sortAsc)
                {
                    dir = m_sortAsc ? SortDirection.Ascending : SortDirection.Descending;
                }
                RecycleBinColumn col = RecycleBinColumn.Name;
                SessionLocale locale = m_session.GetSessionLocale();
                // The recycle bin listing is turned directly into rows here, without
                // GetEffectiveRowDatum or any subfolder recursion.
                RecycleBinListing listing = RecycleBin.GetListing(col, dir, m_session);
                List<ReportDatum[]> data = new List<ReportDatum[]>();
                foreach (RecycleBinListingRow r in listing)
                {
                    List<ReportDatum> rdL = new List<ReportDatum>();
                    foreach (ColumnDef colDef in m_columns)
                    {
                        ReportDatum rd = new ReportDatum();
                        // Column types not handled below leave both strVal and rawVal null.
                        // Renderers treat a null strVal as an empty cell.
                        switch (colDef.ColumnSpec.ColumnType)
                        {
                            case SystemColumn.Title:
                            case SystemColumn.Name:
                                rd.strVal = r.Name;
                                break;
                            case SystemColumn.Id:
                                rd.rawVal = r.EntryId;
                                rd.strVal = r.EntryIdAsString;
                                break;
                            case SystemColumn.PageNumber:
                                rd.rawVal = r.PageNumber;
                                // A page number of 0 keeps the raw 0 but shows an empty string.
                                // For example, a deleted document with no page numbering shows a
                                // blank cell.
                                rd.strVal = (r.PageNumber > 0 ? r.PageNumberAsString : string.Empty);
                                break;
                            case SystemColumn.PageCount:
                                rd.rawVal = r.PageCount;
                                rd.strVal = (r.PageCount > 0 ? r.PageCountAsString : string.Empty);
                                break;
                            case SystemColumn.Path:
                                rd.strVal = r.ParentPath;
                                break;
                            case SystemColumn.FileSize:
                                rd.rawVal = r.FileSize;
                                // A size of 0 leaves strVal null, so the cell is blank while
                                // rawVal stays 0.
                                if (r.FileSize != 0)
                                {
                                    rd.strVal = Util.ConvertBytesToString(r.FileSize, 2);
                                }
                                break;
                            case SystemColumn.Deleter:
                                rd.strVal = r.DeleterName;
                                break;
                            case SystemColumn.DateDeleted:
                                rd.rawVal = r.DeletedTime;
                                // Uses the session's short date and short time patterns joined by
                                // a space, with no local-time conversion.
                                rd.strVal = locale.FormatCustom(r.DeletedTime, locale.ShortDatePattern + " " + locale.ShortTimePattern);
                                break;
                            case SystemColumn.DateCreated:
                                rd.rawVal = r.CreatedTime;
                                rd.strVal = locale.FormatCustom(r.CreatedTime, locale.ShortDatePattern + " " + locale.ShortTimePattern);
                                break;
                            case SystemColumn.EntryType:
                                // Pages and electronic documents get fixed labels. Other objects
                                // go to GetRawEntryType with flags 0, so a folder here is never
                                // labelled as a record folder.
                                if (r.ObjectType == RecycleBinObjectType.Page)
                                {
                                    rd.strVal = StringTable.GetString("ENTRY_TYPE_PAGE");
                                }
                                else if (r.ObjectType == RecycleBinObjectType.Edoc)
                                {
                                    rd.strVal = StringTable.GetString("ENTRY_TYPE_EDOC");
                                }
                                else
                                {
                                    rd.strVal = GetRawEntryType(r.EntryType, 0);
                                }
                                break;
                        }

                        rdL.Add(rd);
                    }

                    // The row is added before the cancel check, so a cancellation keeps every row
                    // finished so far.
                    data.Add(rdL.ToArray());

                    if (m_parentOperation.IsCanceled())
                    {
                        break;
                    }
                }

                return data;
            }

            // The settings type depends on the source: search results need SearchListingSettings,
            // while folder and user-area listings need EntryListingSettings. The later casts rely
            // on this match.
            EntryListingBaseSettings settingsBase = null;
            if (m_reportSource == "Search")
            {
                settingsBase = new SearchListingSettings();
            }
            else if (m_reportSource == "Entries")
            {
                settingsBase = new EntryListingSettings();
            }
            else if (m_reportSource == "Starred")
            {
                settingsBase = new EntryListingSettings();
            }
            else
            {
                // Thrown before any listing is opened or any folder is counted.
                throw new Exception("Invalid ReportSource");
            }

            // set shared settings
            settingsBase.GroupByEntryType = true;
            settingsBase.OmitOldVersions = false;
            // The Path column is never requested from a listing. It is computed later from the
            // parent folder, which is why ParentId is added below.
            foreach (ColumnDef colDef in m_columns)
            {
                if (colDef.ColumnSpec.ColumnType != SystemColumn.Path)
                {
                    settingsBase.AddColumn(colDef.ColumnSpec);
                }
            }
            // Helper columns the processing needs: ParentId for Path, Name for recursion, Flags
            // for record-folder labels, and TemplateId for template-name overrides. Columns are
            // located by GetColumnNumber, so their position does not matter.
            settingsBase.AddColumn(SystemColumn.ParentId);
            settingsBase.AddColumn(SystemColumn.Name);
            settingsBase.AddColumn(SystemColumn.Title);
            settingsBase.AddColumn(SystemColumn.Flags);
            settingsBase.AddColumn(SystemColumn.TemplateId);

            List<ListingWrapper> listings = new List<ListingWrapper>();
            SessionLocale sl = m_session.GetSessionLocale();

            // Apply custom sorting
            if (m_sortColumn != null)
            {
                // Sorting is set only when a column was given; GetFolderListingSettings does not
                // copy it, so recursed folders keep the default order.
                settingsBase.SortColumn = m_sortColumn;
                settingsBase.SortDirection = m_sortAsc ? SortDirection.Ascending : SortDirection.Descending;
            }

            if (m_reportSource == "Search")
            {
                // All search hits come from a single listing wrapped in one ListingWrapper.
                listings.Add(new ListingWrapper { listing = m_search.GetResultListing((SearchListingSettings)settingsBase) });

                // The total is rebuilt from the hits. Each folder hit adds 1 plus
                // CountChildFolders, which is itself 1 plus its immediate child folders. For
                // example, a hit folder with 3 subfolders adds 1 + (1 + 3) = 5, while a
                // record-series hit that is not a FolderInfo adds 1 + 0 = 1.
                m_totalFolderCount = 0;
                if (m_includeSubfolders)
                {
                    for (int i = 0; i < listings[0].listing.RowCount; i++)
                    {
                        // Listing rows are 1-based, hence i + 1.
                        EntryType et = (EntryType)listings[0].listing.GetDatum(i + 1, SystemColumn.EntryType);
                        if (et == EntryType.Folder || et == EntryType.Record)
                        {
                            // Entry info is fetched so CountChildFolders gets a FolderInfo it can
                            // ask for statistics.
                            EntryInfo e = Entry.GetEntryInfo((int)listings[0].listing.GetDatum(i + 1, SystemColumn.Id), m_session);
                            if (e.EntryType == EntryType.Folder || e.EntryType == EntryType.Record)
                            {
                                m_totalFolderCount++;
                                m_totalFolderCount += CountChildFolders(e);
                            }
                        }
                        if (m_parentOperation.IsCanceled())
                        {
                            break;
                        }
                    }
                }
            }
            else if (m_reportSource == "Starred")
            {
                // Starred entries come from the user area named by this fixed identifier string,
                // read with the shared entry settings.
                UserAreaInfo ui = UserArea.GetInfo("{0EB41B85-BF6A-4fdf-A0D3-B219BF738E75}", m_session);
                listings.Add(new ListingWrapper { listing = ui.GetEntryListing((EntryListingSettings)settingsBase) });

                // Counts the same way as the Search branch, but on top of the initial 1 instead of
                // 0.
                if (m_includeSubfolders)
                {
                    for (int i = 0; i < listings[0].listing.RowCount; i++)
                    {
                        EntryType et = (EntryType)listings[0].listing.GetDatum(i + 1, SystemColumn.EntryType);
                        if (et == EntryType.Folder || et == EntryType.Record)
                        {
                            EntryInfo e = Entry.GetEntryInfo((int)listings[0].listing.GetDatum(i + 1, SystemColumn.Id), m_session);
                            if (e.EntryType == EntryType.Folder || e.EntryType == EntryType.Record)
                            {
                                m_totalFolderCount++;
                                m_totalFolderCount += CountChildFolders(e);
                            }
                        }
                        if (m_parentOperation.IsCanceled())
                        {
                            break;
                        }
                    }
                }
            }
            else if (m_reportSource == "Entries")
            {
                // A folder id of zero or below skips the folder listing, leaving only the explicit
                // entry ids.
                if (m_folderId > 0)
                {
                    FolderInfo folderInfo = Folder.GetFolderInfo(m_folderId, m_session);
                    listings.Add(new ListingWrapper { listing = folderInfo.OpenFolderListing((EntryListingSettings)settingsBase) });

                    if (m_includeSubfolders)
                    {
                        // Adds 1 plus the folder's immediate child folder count to the starting 1.
                        m_totalFolderCount += CountChildFolders(folderInfo);
                    }
                }
                // Explicit entries are only remembered by id here. Their listings are opened in
                // the processing loop below.
                foreach (int entryId in m_entryIds)
                {
                    EntryInfo e = Entry.GetEntryInfo(entryId, m_session);
                    listings.Add(new ListingWrapper { entryId = entryId });

                    // Checked after the wrapper is added, so a cancelled entry is still processed
                    // unless the later checks stop first.
                    if (m_parentOperation.IsCanceled())
                    {
                        break;
                    }

                    // A folder entry adds its child count only when subfolders are included, while
                    // any other entry adds 1.
                    if (e is FolderInfo)
                    {
                        if (m_includeSubfolders)
                        {
                            m_totalFolderCount += CountChildFolders((FolderInfo)e);
                        }
                    }
                    else
                    {
                        m_totalFolderCount++;
                    }
                }
            }

            // PROCESS LISTINGS //
            List<ReportDatum[]> rows = new List<ReportDatum[]>();
            // Ids of folders GetFolderRows has listed. It is shared by the whole run: recursion
            // skips children already in it, and its count is the progress numerator.
            List<int> visitedFolders = new List<int>();
            // Recursed folders use these settings, which have the same columns as the shared
            // settings but no sort.
            EntryListingSettings elparams = GetFolderListingSettings();
            // Maps a parent folder id to its path, so each distinct parent is fetched once for the
            // Path column.
            Dictionary<int, string> parentPathCache = new Dictionary<int, string>();


            // Stops before any listing row is read when cancellation came during counting.
            if (m_parentOperation.IsCanceled())
            {
                return rows;
            }

            foreach (ListingWrapper lw in listings)
            {
                // Holds the folder and record rows of the current listing, to recurse into after
                // its rows are written.
                List<EntryListingRow> folders = new List<EntryListingRow>();
                List<EntryListingBase> allListings = new List<EntryListingBase>();

                if (lw.listing != null)
                {
                    allListings.Add(lw.listing);
                }

                if (lw.entryId > 0)
                {
                    // A single-entry listing yields one row for the entry itself. For a folder
                    // entry with subfolders included, its contents listing is added too, so the
                    // folder's direct children appear under it.
                    allListings.Add(new SingleEntryListing(lw.entryId, (EntryListingSettings)settingsBase, this.m_session));

                    if (m_includeSubfolders)
                    {
                        EntryInfo e = Entry.GetEntryInfo(lw.entryId, m_session);
                        FolderInfo folder = e as FolderInfo;
                        if (folder != null)
                        {
                            allListings.Add(folder.OpenFolderListing((EntryListingSettings)settingsBase));
                        }
                    }

                }

                foreach (EntryListingBase listing in allListings)
                {
                    for (int r = 0; r < listing.RowCount; r++)
                    {
                        // GetRowData is 1-based, while r stays 0-based because
                        // GetEffectiveRowDatum adds 1 itself.
                        EntryListingRow linfo = listing.GetRowData(r + 1);
                        // The field values are loaded at most once per row, the first time a
                        // multi-value column needs them, and reused for the row's other
                        // multi-value columns.
                        FieldValueCollection fvc = null;
                        List<ReportDatum> rowData = new List<ReportDatum>();
                        for (int i = 0; i < m_columns.Count; i++)
                        {
                            ColumnDef colDef = m_columns[i];
                            ColumnSpecifier cspec = colDef.ColumnSpec;
                            if (cspec.IsSystemColumn && cspec.ColumnType == SystemColumn.Path)
                            {
                                // ParentId is present because it was added to the settings.
                                int parentId = (int)linfo[SystemColumn.ParentId];
                                if (!parentPathCache.ContainsKey(parentId))
                                {
                                    parentPathCache[parentId] = Folder.GetFolderInfo(parentId, this.m_session).Path;
                                }
                                rowData.Add(new ReportDatum { strVal = parentPathCache[parentId] });
                            }
                            else
                            {
                                int index = 0;
                                if (cspec.IsSystemColumn)
                                {
                                    // GetColumnNumber is 1-based; GetEffectiveRowDatum expects a
                                    // 0-based index and adds 1 back where it needs to.
                                    index = listing.GetColumnNumber(cspec.ColumnType) - 1;
                                }
                                else
                                {
                                    index = listing.GetColumnNumber(cspec.FieldName) - 1;
                                }
                                ReportDatum rd = GetEffectiveRowDatum(linfo, r, listing, index, colDef, ref fvc);

                                rowData.Add(rd);
                            }
                        }

                        rows.Add(rowData.ToArray());

                        EntryType entryType = (EntryType)linfo[SystemColumn.EntryType];
                        int id = (int)linfo[SystemColumn.Id];
                        // Folders and records are queued for recursion, except the explicit entry
                        // itself when its contents listing was also added. For example, for
                        // explicit folder 42 with subfolders on, allListings holds the single
                        // listing of 42 and its contents listing. The row for 42 is not queued,
                        // because its children already come from the second listing, and the
                        // subfolders found there are queued.
                        if ((entryType == EntryType.Folder || entryType == EntryType.Record) && !(id == lw.entryId && allListings.Count > 1))
                        {
                            folders.Add(linfo);
                        }

                        if (m_parentOperation.IsCanceled())
                        {
                            break;
                        }
                    }

                    // Recursion runs after each listing's own rows, so a subfolder's rows follow
                    // the rows of the listing it was found in.
                    if (m_includeSubfolders)
                    {
                        foreach (EntryListingRow linfo in folders)
                        {
                            int id = (int)linfo[SystemColumn.Id];
                            string name = (string)linfo[SystemColumn.Name];
                            rows.AddRange(GetFolderRows(id, name, elparams, ref visitedFolders));

                            if (m_parentOperation.IsCanceled())
                            {
                                break;
                            }
                        }
                        // Cleared so the next listing of the same wrapper doesn't recurse into the
                        // same folders again.
                        folders.Clear();
                    }

                    if (m_parentOperation.IsCanceled())
                    {
                        break;
                    }

                    // The listing is released once its rows and subfolders are done.
                    listing.Dispose();
                }

                if (m_parentOperation.IsCanceled())
                {
                    break;
                }
            }

            // Row order follows the wrapper order: for example, the folder listing comes before
            // the explicit entries in the "Entries" source.
            return rows;
        }

        /// <summary>
        /// Builds the settings used by GetFolderRows. They must keep the same columns as the shared
        /// settings in GetReportRows, because GetEffectiveRowDatum resolves each column through the
        /// listing's own settings and the helper columns are read by name.
        /// </summary>
        private EntryListingSettings GetFolderListingSettings()
        {
            EntryListingSettings elparams = new EntryListingSettings();
            elparams.GroupByEntryType = true;
            elparams.OmitOldVersions = false;
            foreach (ColumnDef colDef in m_columns)
            {
                if (colDef.ColumnSpec.ColumnType != SystemColumn.Path)
                {
                    elparams.AddColumn(colDef.ColumnSpec);
                }
            }
            elparams.AddColumn(SystemColumn.ParentId);
            elparams.AddColumn(SystemColumn.Name);
            elparams.AddColumn(SystemColumn.Title);
            elparams.AddColumn(SystemColumn.Flags);
            elparams.AddColumn(SystemColumn.TemplateId);
            return elparams;
        }

        /// <summary>
        /// Returns 1 plus the immediate child folder count for a folder, and 0 for anything else.
        /// For example, a folder with 4 direct subfolders gives 5. Deeper levels are not included
        /// in the total.
        /// </summary>
        private int CountChildFolders(EntryInfo entry)
        {
            FolderInfo f = entry as FolderInfo;
            if (f != null)
            {
                FolderStatistics fs = f.GetStatistics(EntryDepth.Immediate);
                return 1 + fs.ChildFolderCount;
            }
            return 0;
        }

        /// <summary>
        /// Appends one row per entry in the folder, then the rows of each unvisited child folder,
        /// recursing depth first. Any exception is logged and the rows gathered so far are
        /// returned, so one unreadable folder doesn't end the report.
        /// </summary>
        private List<ReportDatum[]> GetFolderRows(int folderId, string folderName, EntryListingSettings elparams,
            ref List<int> visitedFolders)
        {
            List<ReportDatum[]> rows = new List<ReportDatum[]>();

            FolderInfo folderProperties = null;
            try
            {
                SessionLocale sl = m_session.GetSessionLocale();
                folderProperties = Folder.GetFolderInfo(folderId, m_session);

                // Progress is the number of folders listed so far against the precomputed total,
                // taken before this folder is added.
                int percentComplete = Util.GetPercent(visitedFolders.Count, m_totalFolderCount);
                m_parentOperation.UpdateProgress(percentComplete, string.Format(StringTable.GetString("CURRENT_FOLDER_FORMATTER"), folderProperties.Path));

                Dictionary<int, EntryListingRow> subfolders = new Dictionary<int, EntryListingRow>();

                // The using block releases the listing before subfolders are recursed, so only one
                // listing per level stays open.
                using (FolderListing listing = folderProperties.OpenFolderListing(elparams, 500))
                {
                    // The folder is marked visited as soon as its listing opens, so no later
                    // recursion in this run lists it again.
                    visitedFolders.Add(folderProperties.Id);

                    if (m_parentOperation.IsCanceled())
                    {
                        return rows;
                    }

                    for (int i = 0; i < listing.RowCount; i++)
                    {
                        List<ReportDatum> rowData = new List<ReportDatum>();

                        FieldValueCollection fvc = null;
                        EntryListingRow linfo = listing.GetRowData(i + 1);

                        if (m_includeSubfolders)
                        {
                            EntryType et = (EntryType)linfo[SystemColumn.EntryType];
                            if (et == EntryType.Folder || et == EntryType.Record)
                            {
                                int id = (int)linfo[SystemColumn.Id];
                                if (!visitedFolders.Contains(id))
                                {
                                    // Keyed by the row's index in this listing, which matches the
                                    // row's index in rows below because rows holds only this
                                    // folder's rows at this point.
                                    subfolders[i] = linfo;
                                }
                            }
                        }

                        for (int j = 0; j < m_columns.Count; j++)
                        {
                            ColumnDef colDef = m_columns[j];
                            ColumnSpecifier cspec = colDef.ColumnSpec;

                            if (cspec.IsSystemColumn && cspec.ColumnType == SystemColumn.Path)
                            {
                                // Every entry here shares this folder's path, so no cache lookup
                                // is needed.
                                rowData.Add(new ReportDatum() { strVal = folderProperties.Path });
                            }
                            else
                            {
                                int index = 0;
                                if (cspec.IsSystemColumn)
                                {
                                    index = listing.GetColumnNumber(cspec.ColumnType) - 1;
                                }
                                else
                                {
                                    index = listing.GetColumnNumber(cspec.FieldName) - 1;
                                }

                                ReportDatum rd = GetEffectiveRowDatum(linfo, i, listing, index, colDef, ref fvc);

                                rowData.Add(rd);
                            }
                        }

                        // Checked before the row is added, so a row finished during a cancellation
                        // is dropped.
                        if (m_parentOperation.IsCanceled())
                        {
                            break;
                        }

                        rows.Add(rowData.ToArray());
                    }
                }

                // The bound is fixed before recursion appends child rows, so the loop visits only
                // this folder's own rows.
                int subfolderCount = rows.Count;
                for (int i = 0; i < subfolderCount; i++)
                {
                    if (m_includeSubfolders && subfolders.ContainsKey(i))
                    {
                        int id = (int)subfolders[i][SystemColumn.Id];
                        string name = (string)subfolders[i][SystemColumn.Name];
                        rows.AddRange(GetFolderRows(id, name, elparams, ref visitedFolders));
                    }

                    if (m_parentOperation.IsCanceled())
                    {
                        break;
                    }

                }

            }
            catch (Exception e)
            {
                // Logged at informational level only, with no rethrow.
                Logger.Log(e, Logger.LogLevel.Informational);
            }

            return rows;
        }

        /// <summary>
        /// Maps a disposition type to a string-table key. Values without their own case use the
        /// upper-cased enum name as the key.
        /// </summary>
        private static string Localize(Records.DispositionType dt)
        {
            switch (dt)
            {
                case Records.DispositionType.Accession:
                    return StringTable.GetString("ACCESSION");
                case Records.DispositionType.Destroy:
                    return StringTable.GetString("DESTROY");
                case Records.DispositionType.None:
                    return StringTable.GetString("NONE");
                default:
                    return StringTable.GetString(dt.ToString().ToUpper());
            }
        }

        /// <summary>
        /// Maps a retention type to a string-table key in the same way, falling back to the
        /// upper-cased enum name.
        /// </summary>
        private static string Localize(Records.RetentionType rt)
        {
            switch (rt)
            {
                case Records.RetentionType.Event:
                    return StringTable.GetString("EVENT");
                case Records.RetentionType.Interval:
                    return StringTable.GetString("INTERVAL");
                case Records.RetentionType.IntervalAndEvent:
                    return StringTable.GetString("INTERVALANDEVENT");
                case Records.RetentionType.LinkedDisposition:
                    return StringTable.GetString("LINKEDDISPOSITION");
                case Records.RetentionType.Superseded:
                    return StringTable.GetString("SUPERSEDED");
                case Records.RetentionType.Time:
                    return StringTable.GetString("TIME");
                case Records.RetentionType.TimeAndEvent:
                    return StringTable.GetString("TIMEANDEVENT");
                case Records.RetentionType.Unknown:
                    return StringTable.GetString("UNKNOWN");
                default:
                    return StringTable.GetString(rt.ToString().ToUpper());
            }
        }

        /// <summary>
        /// Turns a listing value into display text by column type. A null value gives null, while
        /// DBNull gives an empty string or null depending on the case.
        /// </summary>
        public static string ColumnToString(object o, SystemColumn type)
        {
            if (o == null)
            {
                return null;
            }
            switch (type)
            {
                case SystemColumn.FileSize:
                case SystemColumn.ElectronicDocumentSize:
                    double dsz = -1;
                    string sz = o.ToString();
                    // The value is parsed from its text form. Empty text, text that won't parse,
                    // and values of zero or below all give "". For example, "2048" is passed on as
                    // 2048.0 with 2 as the precision argument.
                    if (sz.Length == 0 || !double.TryParse(sz, out dsz) || dsz <= 0)
                    {
                        return "";
                    }
                    return Util.ConvertBytesToString(dsz, 2);
                case SystemColumn.IsDeleted:
                case SystemColumn.IsLinked:
                case SystemColumn.ToBeDeleted:
                case SystemColumn.IsCheckedOut:
                case SystemColumn.IsLocked:
                case SystemColumn.HasElectronicDocument:
                case SystemColumn.IsCutoff:
                case SystemColumn.IsClosed:
                case SystemColumn.IsFrozen:
                case SystemColumn.IsVitalRecord:
                case SystemColumn.IsUnderVersionControl:
                case SystemColumn.HasAnnotations:
                case SystemColumn.IsEncrypted:
                case SystemColumn.IsRecord:
                    // Boolean columns show the YES or NO string; DBNull shows "".
                    if (!(o is System.DBNull))
                    {
                        return StringTable.GetString(((bool)o) ? "YES" : "NO");
                    }
                    return "";
                case SystemColumn.EntryRights:
                    string str;
                    try
                    {
                        str = EntrySecurity.EntryRightsToString((EntryRights)o);
                    }
                    catch (Exception)
                    {
                        // Rights that cannot be formatted show "" instead of failing the report.
                        str = "";
                    }
                    return str;
                case SystemColumn.RecordSeriesId:
                    int templateId = -1;
                    string id = o.ToString();
                    // Only positive integer text is shown. For example, "0" and "" give "", while
                    // "17" gives "17".
                    if (id.Length == 0 || !int.TryParse(id, out templateId) || templateId <= 0)
                    {
                        return "";
                    }
                    return id;
                case SystemColumn.PageCount:
                    // DBNull gives an empty string but 0 gives null; both render as blank cells,
                    // but the Excel renderer checks for null.
                    if (o == null || o is System.DBNull)
                    {
                        return string.Empty;
                    }
                    if (((int)o) == 0)
                    {
                        return null;
                    }
                    return Convert.ToString((int)o);
                case SystemColumn.Retention:
                    if (!(o is System.DBNull))
                    {
                        return Localize((Records.RetentionType)o);
                    }
                    return string.Empty;
                case SystemColumn.Disposition:
                    if (!(o is System.DBNull))
                    {
                        return Localize((Records.DispositionType)o);
                    }
                    return string.Empty;
                case SystemColumn.FixedOnDate:
                case SystemColumn.CutoffDate:
                case SystemColumn.RetentionRuleEligibilityDate:

                case SystemColumn.DispositionOpenTime:
                case SystemColumn.DispositionCloseTime:

                case SystemColumn.NextDispositionAction:
                case SystemColumn.NextVitalReviewDate:
                    if (o == null || o is System.DBNull)
                    {
                        return string.Empty;
                    }
                    // Records dates show only the date part, in the current culture's short date
                    // format.
                    return ((System.DateTime)o).ToShortDateString();
                default:
                    // Other columns use the value's own ToString; DBNull gives null.
                    if (o.GetType() == typeof(System.DateTime))
                    {
                        return ((System.DateTime)o).ToString();
                    }
                    else if (o is System.DBNull)
                    {
                        return null;
                    }
                    return o.ToString();
            }
        }

        /// <summary>
        /// Lists the same seven records date columns as the date case of ColumnToString. Callers
        /// use it to show these dates without a time and without local-time conversion.
        /// </summary>
        private static bool IsRMDateColumn(SystemColumn type)
        {
            if (type == SystemColumn.FixedOnDate ||
                type == SystemColumn.CutoffDate ||
                type == SystemColumn.RetentionRuleEligibilityDate ||
                type == SystemColumn.NextDispositionAction ||
                type == SystemColumn.NextVitalReviewDate ||
                type == SystemColumn.DispositionOpenTime ||
                type == SystemColumn.DispositionCloseTime)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the cell for one listing value. It starts from the listing's display string and
        /// raw value, overrides them for entry types, OCR state, template names, dates and
        /// multi-value fields, and for the overridden kinds sets the raw value to the display text.
        /// </summary>
        private ReportDatum GetEffectiveRowDatum(EntryListingRow row, int rowIndex, EntryListingBase listing, int colIndex,
            ColumnDef colDef, ref FieldValueCollection fvc)
        {
            SessionLocale sl = m_session.GetSessionLocale();

            ReportDatum rd = new ReportDatum();
            bool valueAlreadySet = false;
            // colIndex must be the 0-based position in this listing's settings. The caller gets it
            // from GetColumnNumber, so the settings order decides which column is read.
            ColumnSpecifier cspec = listing.Settings.Columns[colIndex];
            rd.strVal = row.GetDatumAsString(colIndex + 1);
            rd.rawVal = row[colIndex];

            if (cspec.IsSystemColumn)
            {
                switch (cspec.ColumnType)
                {
                    case SystemColumn.EntryType:
                    case SystemColumn.Type:
                        // Flags comes from the helper column added to the settings;
                        // GetRawEntryType uses it to tell record folders from plain folders.
                        int flags = (int)row[SystemColumn.Flags];
                        rd.strVal = GetRawEntryType((EntryType)row[colIndex], flags);
                        valueAlreadySet = true;
                        break;

                    case SystemColumn.OcrState:
                        rd.strVal = "";
                        // A null state and any state not matched below both give "".
                        if (rd.rawVal != null)
                        {
                            OcrState state = (OcrState)rd.rawVal;
                            if (state == OcrState.AllPages)
                            {
                                rd.strVal = StringTable.GetString("OCR_ALLPAGES");
                            }
                            else if (state == OcrState.NoPages)
                            {
                                rd.strVal = StringTable.GetString("OCR_NONE");
                            }
                            else if (state == OcrState.SomePages)
                            {
                                rd.strVal = StringTable.GetString("OCR_SOMEPAGES");
                            }
                        }
                        valueAlreadySet = true;
                        break;

                    case SystemColumn.TemplateName:
                        // The override applies only when the listing gave a non-empty name. For
                        // example, template id 7 looks up "TemplateDisplayName_7", and a missing
                        // key keeps the listing's name.
                        if (rd.strVal.Length > 0)
                        {
                            int tid = (int)row[SystemColumn.TemplateId];
                            string templateName = "";
                            if (m_options.TryGetValue(("TemplateDisplayName_" + tid), out templateName))
                            {
                                rd.strVal = templateName;
                                rd.rawVal = templateName;
                            }
                        }
                        break;

                    default:
                        // Records dates are formatted as date only, without conversion. Other
                        // dates are converted to session local time and shown with date and time,
                        // and rawVal keeps the original typed value for Excel.
                        if (rd.rawVal is DateTime)
                        {
                            if (IsRMDateColumn(cspec.ColumnType))
                            {
                                rd.strVal = sl.FormatCustom((DateTime)rd.rawVal, sl.ShortDatePattern);
                            }
                            else
                            {
                                rd.strVal = sl.FormatCustom(sl.ToLocalTime((DateTime)rd.rawVal), sl.ShortDatePattern + " " + sl.ShortTimePattern);
                            }
                        }
                        else
                        {
                            rd.strVal = ColumnToString(rd.rawVal, cspec.ColumnType);
                        }
                        break;
                }
            }
            else if (colDef.IsMultiValue)
            {
                valueAlreadySet = true;

                // First make sure we need to do anything
                if (listing.GetValueCount(rowIndex + 1, colDef.ColumnSpec.FieldName) > 0)
                {
                    // look up the field manually, because it was retrieved incorrectly
                    object dbFieldValue = row[colDef.ColumnSpec.FieldName]; // e.g. single String
                    // The row's own value is a quick emptiness test, so the costly field lookup
                    // runs only when something is stored.
                    bool valueIsEmpty = false;
                    if (dbFieldValue == null)
                    {
                        valueIsEmpty = true;
                    }
                    else if (dbFieldValue is String && string.IsNullOrEmpty((String)dbFieldValue))
                    {
                        valueIsEmpty = true;
                    }

                    if (valueIsEmpty)
                    {
                        rd.strVal = "";
                    }
                    else
                    {
                        // Perform the SDK field lookup (expensive)
                        List<String> fieldData = GetFieldDataArrayFromEntryId((int)row[SystemColumn.Id], colDef.ColumnSpec.FieldName, ref fvc);
                        // A null result, whether from a missing value or a failed lookup, gives an
                        // empty cell. Otherwise non-blank values are joined, for example "a; b".
                        if (fieldData != null)
                        {
                            rd.strVal = String.Join("; ", fieldData);
                        }
                        else
                        {
                            rd.strVal = "";
                        }
                    }
                }
                else
                {
                    rd.strVal = "";
                }
            }

            if (valueAlreadySet)
            {
                // Entry types, OCR states and multi-value fields end with text as their raw value,
                // so Excel writes them as text, never as numbers or enums.
                rd.rawVal = rd.strVal;
            }

            return rd;
        }

        /// <summary>
        /// Returns the non-blank display strings of one field on one entry, or null when the field
        /// has no value or anything fails. The field info is cached in m_fieldCache, and fvc is
        /// filled on first use and reused by the caller for the rest of the row.
        /// </summary>
        public List<String> GetFieldDataArrayFromEntryId(int entryId, string fieldName, ref FieldValueCollection fvc)
        {
            try
            {
                FieldInfo fieldInfo = null;
                if (!m_fieldCache.TryGetValue(fieldName, out fieldInfo))
                {
                    fieldInfo = m_fieldCache[fieldName] = Field.GetInfo(fieldName, m_session);
                }

                if (fvc == null)
                {
                    EntryInfo ei = Entry.GetEntryInfo(entryId, m_session);
                    // A shortcut is followed once to its target, so the target's field values are
                    // reported.
                    if (ei.EntryType == EntryType.Shortcut)
                    {
                        ei = Entry.GetEntryInfo(((ShortcutInfo)ei).TargetId, m_session);
                    }

                    fvc = ei.GetFieldValues();
                }

                object o = fvc[fieldName];
                if (o == null)
                {
                    return null;
                }

                object[] valueArr;
                // A single value is wrapped in a one-element array so both cases format the same
                // way.
                if (o is Array)
                {
                    valueArr = (object[])o;
                }
                else
                {
                    valueArr = new object[1];
                    valueArr[0] = o;
                }

                string[] valueStrArr;
                switch (fieldInfo.FieldType)
                {
                    case FieldType.DateTime:
                    case FieldType.Date:
                    case FieldType.Time:
                        {
                            // Date and time fields use the field's own format and pattern with the
                            // session locale.
                            valueStrArr = Util.GetFieldStrings(fieldInfo.Format, fieldInfo.FormatPattern,
                                valueArr, m_session.GetSessionLocale());
                        }
                        break;
                    default:
                        {
                            valueStrArr = new string[valueArr.Length];
                            for (int i = 0; i < valueArr.Length; i++)
                            {
                                // Other types use ToString, with null elements becoming "" so they
                                // are filtered out below.
                                valueStrArr[i] = (valueArr[i] == null ? "" : valueArr[i].ToString());
                            }
                        }
                        break;
                }
                // Blank entries are dropped. For example, ["a", "", " ", "b"] becomes ["a", "b"].
                return valueStrArr.ToList<String>().Where((s) => !String.IsNullOrWhiteSpace(s)).ToList();
            }
            catch (Exception e)
            {
                // Logged at informational level and turned into a null result.
                Logger.Log(e, Logger.LogLevel.Informational);
            }

            return null;
        }

        /// <summary>
        /// Dispatches on the report format. The HTML and text formats register their temp file
        /// under the output name before writing it, while Excel registers its file only after a
        /// successful save. Temp files get random GUID names, and outputFileName only sets the
        /// registered name.
        /// </summary>
        public void RenderResults(List<ReportDatum[]> data, string outputFileName)
        {
            m_parentOperation.UpdateProgress(-1, StringTable.GetString("WRITING_FILE"));

            switch (this.m_reportFormat)
            {
                case "table":
                    {
                        string tempFilePath = Path.Combine(m_parentOperation.GetTempFolder(), Guid.NewGuid().ToString() + ".html");
                        m_parentOperation.AddOutputFile(outputFileName + ".html", tempFilePath);

                        // Encoding.Unicode writes UTF-16, matching the charset the HTML header
                        // declares.
                        using (TextWriter writer = new StreamWriter(tempFilePath, false, Encoding.Unicode))
                        {
                            RenderHtmlTableResults(data, writer);
                        }
                    }
                    break;
                case "list":
                    {
                        string tempFilePath = Path.Combine(m_parentOperation.GetTempFolder(), Guid.NewGuid().ToString() + ".html");
                        m_parentOperation.AddOutputFile(outputFileName + ".html", tempFilePath);

                        using (TextWriter writer = new StreamWriter(tempFilePath, false, Encoding.Unicode))
                        {
                            RenderHtmlListResults(data, writer);
                        }
                    }
                    break;
                case "text":
                    {
                        string tempFilePath = Path.Combine(m_parentOperation.GetTempFolder(), Guid.NewGuid().ToString() + ".csv");
                        m_parentOperation.AddOutputFile(outputFileName + ".csv", tempFilePath);

                        using (TextWriter writer = new StreamWriter(tempFilePath, false, Encoding.Unicode))
                        {
                            RenderCsvResults(data, writer);
                        }
                    }
                    break;
                case "excel":
                    RenderExcelResults(data, outputFileName);
                    break;
                default:
                    // No file is registered for an unknown format.
                    throw new ArgumentException("unknown report type: " + this.m_reportFormat);
            }
        }

        /// <summary>
        /// Writes a self-contained HTML document with one header row and one table row per data
        /// row, with HTML-encoded values throughout.
        /// </summary>
        public void RenderHtmlTableResults(List<ReportDatum[]> data, TextWriter reportWriter)
        {
            string align = m_rtl ? "right" : "left";
            reportWriter.Write(@"<html><head><title></title>
                        <STYLE type=""text/css"">
                        body, table { font-family: Arial, Sans-Serif; }
                        table { border: 1px solid #AAAAAA; }
                        td, th{ border-right: 1px solid #AAAAAA; border-bottom: 1px solid #AAAAAA; }
                        th { background-color: #DDDDDD; }
                        .Alt{ background-color: #F8F8F8; }
                        span.CHClass { font-weight : bold; }
                        </STYLE>
                        <meta charset=""UTF-16"">
                        </head><body dir=""" + (m_rtl ? "rtl" : "ltr") + @""">");

            reportWriter.Write("<table cellpadding=3 cellspacing=0>");

            reportWriter.Write("<tr>");
            for (int i = 0; i < m_columns.Count; i++)
            {
                reportWriter.Write(string.Format("<th align={0}>{1}</th>", align, HttpUtility.HtmlEncode(m_columns[i].DisplayName)));
            }
            reportWriter.Write("</tr>\n");

            // The first data row is plain and every second row gets the Alt class, for striping.
            bool oddrow = true;
            foreach (ReportDatum[] rdarr in data)
            {
                if (!oddrow)
                {
                    reportWriter.Write("<tr class=Alt>");
                }
                else
                {
                    reportWriter.Write("<tr>");
                }

                for (int i = 0; i < m_columns.Count; i++)
                {
                    // HTML-encoding happens before the emptiness check. An empty or null value
                    // becomes &nbsp;, so the cell keeps its borders.
                    string rowStr = HttpUtility.HtmlEncode(rdarr[i].strVal);
                    if (string.IsNullOrEmpty(rowStr))
                    {
                        rowStr = "&nbsp;";
                    }
                    // Columns flagged numeric are right-aligned; others use the default alignment.
                    reportWriter.Write(string.Format("<td {1}>{0}</td>", rowStr,
                        (m_columns[i].IsNumeric ? "style=\"text-align:right\"" : "")));
                }

                reportWriter.Write("</tr>\n");
                oddrow = !oddrow;

                if (m_parentOperation.IsCanceled())
                {
                    return;
                }
            }

            reportWriter.Write("</table>");
            reportWriter.Write("</body>");
            reportWriter.Write("</html>");
        }

        /// <summary>
        /// Writes each row as label and value pairs followed by a blank line. The output has no
        /// enclosing html element or style block, so the CHClass rule defined in the table renderer
        /// is not part of it.
        /// </summary>
        public void RenderHtmlListResults(List<ReportDatum[]> data, TextWriter reportWriter)
        {
            foreach (ReportDatum[] rdarr in data)
            {
                for (int j = 0; j < m_columns.Count; j++)
                {
                    reportWriter.Write(string.Format("<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n",
                        HttpUtility.HtmlEncode(m_columns[j].DisplayName),
                        HttpUtility.HtmlEncode(rdarr[j].strVal)));
                }
                reportWriter.Write("<br />\n");

                if (m_parentOperation.IsCanceled())
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Writes a header line and then one line per row, using the parent's delimiter. Line
        /// breaks inside values are removed so each row stays on one line. For example, with ";"
        /// the row ["a,b", "", "x"] becomes "a,b" in quotes, then ";;x".
        /// </summary>
        public void RenderCsvResults(List<ReportDatum[]> data, TextWriter reportWriter)
        {
            for (int j = 0; j < m_columns.Count; j++)
            {
                if (j != 0)
                {
                    reportWriter.Write(m_parentOperation.GetDelimiter());
                }

                string columnName = m_columns[j].DisplayName;
                reportWriter.Write(EscapeCsvString(columnName, m_parentOperation.GetDelimiter()));
            }
            reportWriter.Write("\n");

            foreach (ReportDatum[] rdarr in data)
            {
                for (int j = 0; j < m_columns.Count; j++)
                {
                    if (j != 0)
                    {
                        reportWriter.Write(m_parentOperation.GetDelimiter());
                    }

                    string columnStr = rdarr[j].strVal;
                    // An empty value writes nothing, leaving two delimiters side by side.
                    if (string.IsNullOrEmpty(columnStr))
                    {
                        // don't print anything
                    }
                    else
                    {
                        columnStr = columnStr.Replace("\r", "");
                        columnStr = columnStr.Replace("\n", "");
                        reportWriter.Write(EscapeCsvString(columnStr, m_parentOperation.GetDelimiter()));
                    }
                }

                // A cancellation ends the file without the final line break.
                if (m_parentOperation.IsCanceled())
                {
                    return;
                }
                reportWriter.Write("\n");
            }
        }

        /// <summary>
        /// Writes headers in bold in row 1 and data from row 2. Dates and numbers become typed
        /// cells where possible, and everything else is written as text. Each row in data is set to
        /// null once written, so the caller's list no longer holds rows afterwards.
        /// </summary>
        public void RenderExcelResults(List<ReportDatum[]> data, string outputFileName)
        {
            SessionLocale sl = m_session.GetSessionLocale();

            ClosedXML.Excel.XLWorkbook workbook = new ClosedXML.Excel.XLWorkbook();
            var worksheet = workbook.Worksheets.Add("Obnevio Report");
            for (int i = 0; i < m_columns.Count; i++)
            {
                worksheet.Cell(1, i + 1).Value = m_columns[i].DisplayName;
                worksheet.Cell(1, i + 1).Style.Font.Bold = true;
            }

            var fieldInfoCache = new Dictionary<string, FieldInfo>();
            for (int i = 0; i < data.Count; i++)
            {
                // Progress is updated every 100 rows. For example, with 250 rows it shows 1/250,
                // 101/250 and 201/250.
                if (i % 100 == 0)
                {
                    m_parentOperation.UpdateProgress(-1, string.Format("{0} ({1}/{2})", StringTable.GetString("WRITING_FILE"), i + 1, data.Count));
                }

                ReportDatum[] rdarr = data[i];
                for (int j = 0; j < m_columns.Count; j++)
                {
                    object val = null;
                    object rawVal = rdarr[j].rawVal;
                    // Typed values are tried only when both values exist and the column is not
                    // multi-value.
                    if (rawVal != null && rdarr[j].strVal != null && !m_columns[j].IsMultiValue)
                    {
                        if (rawVal is DateTime)
                        {
                            DateTime sdt = (DateTime)rawVal;
                            if (m_columns[j].IsField)
                            {
                                // The field is looked up by its display name and cached in a local
                                // dictionary, separate from m_fieldCache.
                                string fieldName = m_columns[j].DisplayName;
                                if (!fieldInfoCache.ContainsKey(fieldName))
                                {
                                    fieldInfoCache[fieldName] = Field.GetInfo(fieldName, m_session);
                                }
                                FieldType fieldType = fieldInfoCache[fieldName].FieldType;
                                // Date-only fields keep just the date; other field dates are
                                // converted to session local time.
                                if (fieldType == FieldType.Date)
                                {
                                    val = sdt.Date;
                                }
                                else
                                {
                                    val = sl.ToLocalTime(sdt);
                                }
                            }
                            else
                            {
                                // System date columns follow IsRMDateColumn: records dates keep
                                // only the date, and all others are converted to local time.
                                val = IsRMDateColumn(m_columns[j].ColumnSpec.ColumnType) ? (object)sdt.Date : sl.ToLocalTime(sdt);
                            }
                        }
                        else if (rawVal is int || rawVal is Int32 || rawVal is double || rawVal is decimal)
                        {
                            val = rawVal;
                        }
                    }

                    // write the typed value when one was resolved, otherwise the text
                    if (val == null)
                    {
                        // The display string is written as text.
                        worksheet.Cell(i + 2, j + 1).SetValue(rdarr[j].strVal);
                    }
                    else
                    {
                        worksheet.Cell(i + 2, j + 1).Value = val;
                    }

                    if (m_parentOperation.IsCanceled())
                    {
                        return;
                    }
                }
                // Releases the row as soon as it is written.
                data[i] = null;
            }

            // format for easy consumption by humans (optional)
            if (!m_parentOperation.IsCanceled())
            {
                // Column widths are adjusted only when the run was not cancelled.
                m_parentOperation.UpdateProgress(-1, StringTable.GetString("WRITING_FILE"));
                worksheet.Columns().AdjustToContents(10, 100);
            }

            if (!m_parentOperation.IsCanceled())
            {
                // A cancelled run saves and registers nothing.
                string tempFilePath = Path.Combine(m_parentOperation.GetTempFolder(), Guid.NewGuid().ToString() + ".xlsx");
                workbook.SaveAs(tempFilePath);
                m_parentOperation.AddOutputFile(outputFileName + ".xlsx", tempFilePath);
            }
        }

        /// <summary>
        /// Quotes a value for the delimited output. Null or empty gives "". A comma always triggers
        /// quoting, even when the delimiter is something else.
        /// </summary>
        private static string EscapeCsvString(string columnString, string delimiter)
        {
            if (string.IsNullOrEmpty(columnString))
            {
                return "";
            }
            // A value holding a comma, a quote or the delimiter is quoted. For example, a"b
            // becomes "a""b".
            if (columnString.Contains(",") || columnString.Contains("\"") || (!string.IsNullOrEmpty(delimiter) && columnString.Contains(delimiter)))
            {
                columnString = "\"" + columnString.Replace("\"", "\"\"") + "\"";
            }

            return columnString;
        }

        /// <summary>
        /// Maps an entry type to its display string. A folder whose flags have bit 64 set gets the
        /// record-folder label, and any other unlisted type passes an empty key to the string
        /// table.
        /// </summary>
        public static string GetRawEntryType(EntryType entryType, int flags)
        {
            string retVal = string.Empty;
            switch (entryType)
            {
                case EntryType.Document:
                    retVal = "ENTRY_TYPE_DOCUMENT";
                    break;
                case EntryType.Shortcut:
                    retVal = "ENTRY_TYPE_SHORTCUT";
                    break;
                case EntryType.Folder:
                    if ((flags & 64) != 0)
                    {
                        retVal = "RECORD_FOLDER";
                    }
                    else
                    {
                        retVal = "ENTRY_TYPE_FOLDER";
                    }
                    break;
                case EntryType.Record:
                    retVal = "RECORD_SERIES";
                    break;
            }
            return StringTable.GetString(retVal);
        }

        /// <summary>
        /// One source of rows: either an opened listing (folder, search or starred) or an entry id
        /// whose listing is opened during processing. An entryId of 0 means there is no explicit
        /// entry.
        /// </summary>
        private class ListingWrapper
        {
            public EntryListingBase listing;
            public int entryId;
        }

    }
}
