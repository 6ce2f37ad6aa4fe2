using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The entries of the listings' special views (documents in use, search results, records
    /// view) as the reports, briefcases and exports started on such a view take them, and the
    /// printed listings of the report export (every row, with the listing's columns).
    /// </summary>
    public partial class Listings
    {
        /// <summary>A locked document of the documents-in-use view.</summary>
        public class LockedDocClass
        {
            public int id;
            public string name;
            public string path;
            public DateTime lockedTime;
        }

        /// <summary>The documents-in-use view's rows.</summary>
        public class DocsInUseData
        {
            public List<LockedDocClass> docList = new List<LockedDocClass>();
        }

        /// <summary>
        /// The documents in use (the locked entries), sorted by name, and only the checked-out
        /// (persistently locked) ones when checkedOutOnly is set.
        /// </summary>
        public static DocsInUseData GetDocsInUseHelper(WARepository repo, bool sortAscending, bool checkedOutOnly)
        {
            DocsInUseData result = new DocsInUseData();
            EntryLockListingSettings settings = new EntryLockListingSettings()
            {
                PersistentLocksOnly = checkedOutOnly,
                SortColumn = PersistentLockColumn.EntryName,
                SortDirection = sortAscending ? SortDirection.Ascending : SortDirection.Descending
            };
            using (EntryLockListing listing = EntryLockListing.GetListing(0, settings, repo.Session))
            {
                for (int i = 1; i <= listing.RowCount; i++)
                {
                    EntryLockListingRow row = listing.GetRow(i);
                    result.docList.Add(new LockedDocClass() { id = row.EntryId, name = row.EntryName, path = row.Path, lockedTime = row.CreationTime });
                }
            }
            return result;
        }

        /// <summary>The ids of every result of the search the handle names.</summary>
        public static int[] GetSearchResultIdsHelper(WARepository repo, string searchHandle)
        {
            Search search = repo.SearchCache.GetSearch(searchHandle);
            return GetResultIds(search);
        }

        /// <summary>The ids of the entries the records view (by its URL name) lists.</summary>
        public static int[] GetRecordsViewIdsHelper(WARepository repo, string subview)
        {
            string command = GetRecordsViewSearchCommand(ParseRecordsSubview(subview), repo.SessionAdapter.GetSessionLocale());
            using (Search search = new Search(repo.Session, command))
            {
                search.BeginRun(true);
                return GetResultIds(search);
            }
        }

        /// <summary>
        /// The search that lists a records view, by the records states the repository keeps: the
        /// record folders eligible for cutoff (cutoff views) or for final disposition (disposition
        /// views), the vital records due for review, the frozen entries, the records in use (checked
        /// out), else every record.
        /// </summary>
        public static string GetRecordsViewSearchCommand(RecordsSubview subview, ISessionLocale locale)
        {
            switch (subview)
            {
                case RecordsSubview.Cutoff:
                case RecordsSubview.CutoffFolders:
                    return "{LF:RecordState=\"RecordFolder\"} & {LF:RecordState=\"EligibleForCutoff\"}";
                case RecordsSubview.Disposition:
                case RecordsSubview.DispositionFolders:
                    return "{LF:RecordState=\"RecordFolder\"} & {LF:RecordState=\"EligibleForDisposition\"}";
                case RecordsSubview.Reviewable:
                    return "{LF:RecordState=\"ReviewDue\"}";
                case RecordsSubview.Frozen:
                    return "{LF:RecordState=\"Frozen\"}";
                case RecordsSubview.RecordsInUse:
                    return "{LF:RecordState=\"Record\"} & {LF:RecordState=\"InUse\"}";
                default:
                    return "{LF:RecordState=\"Record\"}";
            }
        }

        /// <summary>
        /// The printed listing of an entry: a folder's children (Child), the entry itself
        /// (Lineage), each with everything below when the depth says so, folder by folder. With no
        /// columns given, the user's layout of the folder, handed back through columns.
        /// </summary>
        public static EntryListingDatum GetEntryListingToPrint(WARepository repo, int id, string listingFilter, ref List<NewXmlColumnInstance> columns,
            ListingDepth depth, FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            EntryInfo entry = Entry.GetEntryInfo(id, repo.Session);
            if (columns == null)
            {
                FolderInfo layoutFolder = (depth == ListingDepth.Child || depth == ListingDepth.ChildAndDescendants) ? entry as FolderInfo : entry.GetParentFolder() as FolderInfo;
                columns = layoutFolder != null ? repo.NewColumnDisplayManager.GetColumns(layoutFolder) : repo.NewColumnDisplayManager.GetColumns("1");
            }
            bool descendants = depth == ListingDepth.ChildAndDescendants || depth == ListingDepth.LineageAndDescendants;
            bool lineage = depth == ListingDepth.Lineage || depth == ListingDepth.LineageAndDescendants;
            EntryListingDatum datum = PrintEntries(repo, lineage ? new[] { id } : new int[0], listingFilter, null, false, columns);
            datum.id = id;
            if (entry is FolderInfo && depth != ListingDepth.Lineage)
            {
                int crawled = 0;
                bool cancel = false;
                CrawlForPrint(repo, (FolderInfo)entry, listingFilter, columns, descendants, datum, crawler, exportOperation, ref crawled, ref cancel);
            }
            return datum;
        }

        /// <summary>The printed listing of the chosen entries themselves, followed, with subfolders, by what is below each chosen folder.</summary>
        public static EntryListingDatum GetSingleEntryListingForPrint(WARepository repo, int[] ids, string listingFilter, List<NewXmlColumnInstance> columns,
            bool includeSubfolders, FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            if (columns == null)
            {
                EntryInfo first = Entry.GetEntryInfo(ids[0], repo.Session);
                FolderInfo parent = first.GetParentFolder() as FolderInfo;
                columns = parent != null ? repo.NewColumnDisplayManager.GetColumns(parent) : repo.NewColumnDisplayManager.GetColumns("1");
            }
            EntryListingDatum datum = PrintEntries(repo, ids, listingFilter, null, false, columns);
            if (includeSubfolders)
            {
                int crawled = 0;
                bool cancel = false;
                foreach (int id in ids)
                {
                    FolderInfo folder = Entry.GetEntryInfo(id, repo.Session) as FolderInfo;
                    if (folder != null && !cancel)
                    {
                        CrawlForPrint(repo, folder, listingFilter, columns, true, datum, crawler, exportOperation, ref crawled, ref cancel);
                    }
                }
            }
            return datum;
        }

        /// <summary>The printed listing of a search's results (the search layout's columns by default), with what is below the folders found when asked.</summary>
        public static EntryListingDatum GetSearchListingToPrint(WARepository repo, string searchHandle, string listingFilter, string sortColumn, bool sortAsc,
            ref List<NewXmlColumnInstance> columns, bool includeSubfolders, FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            return PrintIdsWithSubfolders(repo, GetSearchResultIdsHelper(repo, searchHandle), listingFilter, sortColumn, sortAsc, ref columns, "search", includeSubfolders, crawler, exportOperation);
        }

        /// <summary>The printed listing of the recycle bin, with the recycle bin's columns.</summary>
        public static EntryListingDatum GetRecyclebinEntryListingToPrint(WARepository repo, string sortColumn, bool sortAsc, ref List<NewXmlColumnInstance> columns,
            FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            if (columns == null)
            {
                columns = repo.NewColumnDisplayManager.GetColumns("recyclebin");
            }
            RecycleBinColumn sortBy;
            if (string.IsNullOrEmpty(sortColumn) || !ColumnHelper.Decode(sortColumn, out sortBy))
            {
                sortBy = RecycleBinColumn.DeletedWhen;
            }
            List<RecycleBinColumn> shown = columns.Where(c => c.m_nColumnType == NewXmlColumnType.RecycleBin)
                .Select(c => NewColumnDisplayManager.GetRecycleBinType(c)).ToList();
            ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
            List<string[]> rows = new List<string[]>();
            List<object[]> raw = new List<object[]>();
            using (RecycleBinListing listing = RecycleBin.GetListing(sortBy, sortAsc ? SortDirection.Ascending : SortDirection.Descending, repo.Session))
            {
                foreach (RecycleBinListingRow row in listing)
                {
                    object[] values = shown.Select(c => RecycleBinValue(row, c)).ToArray();
                    raw.Add(values);
                    rows.Add(values.Select(v => v is DateTime ? locale.Format(locale.ToLocalTime((DateTime)v), LocaleFormat.FullDateTime)
                        : v is EntryType ? StringTable.ColumnToStringByDatum(v, v.ToString(), SystemColumn.EntryType, locale) : Convert.ToString(v, CultureInfo.CurrentCulture)).ToArray());
                }
            }
            EntryListingDatum datum = new EntryListingDatum();
            datum.columnNames = shown.Select(c => StringTable.Localize(c)).ToArray();
            datum.isNumeric = shown.Select(c => c == RecycleBinColumn.PAGECOUNT || c == RecycleBinColumn.FILESIZE).ToArray();
            datum.isField = new bool[shown.Count];
            datum.result = rows.ToArray();
            datum.rawResult = raw.ToArray();
            datum.count = datum.total = rows.Count;
            datum.id = RECYCLEBINID;
            datum.isRecyclebinItem = true;
            return datum;
        }

        /// <summary>The printed listing of the user's recent documents.</summary>
        public static EntryListingDatum GetRecentDocumentsListingToPrint(WARepository repo, string sortColumn, bool sortAsc, ref List<NewXmlColumnInstance> columns)
        {
            return PrintIdsWithSubfolders(repo, RecentEntries.GetRecentDocIdsHelper(repo), null, sortColumn, sortAsc, ref columns, "recent", false, null, null);
        }

        /// <summary>The printed listing of the documents in use.</summary>
        public static EntryListingDatum GetDocsInUseListingToPrint(WARepository repo, string sortColumn, bool sortAsc, ref List<NewXmlColumnInstance> columns)
        {
            int[] ids = GetDocsInUseHelper(repo, true, false).docList.Select(d => d.id).ToArray();
            return PrintIdsWithSubfolders(repo, ids, null, sortColumn, sortAsc, ref columns, "docsinuse", false, null, null);
        }

        /// <summary>The printed listing of the user's starred entries, with what is below the starred folders when asked.</summary>
        public static EntryListingDatum GetStarredItemsListingToPrint(WARepository repo, string sortColumn, bool sortAsc, ref List<NewXmlColumnInstance> columns,
            bool includeSubfolders, FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            List<int> ids = new List<int>();
            EntryListingSettings settings = new EntryListingSettings();
            settings.AddColumn(SystemColumn.Id);
            using (UserAreaEntryListing listing = repo.StarredEntries.GetEntryListing(settings))
            {
                for (int i = 1; i <= listing.RowCount; i++)
                {
                    ids.Add((int)listing.GetDatum(i, SystemColumn.Id));
                }
            }
            return PrintIdsWithSubfolders(repo, ids.ToArray(), null, sortColumn, sortAsc, ref columns, "starred", includeSubfolders, crawler, exportOperation);
        }

        /// <summary>The printed listing of a records view, from its search run.</summary>
        public static EntryListingDatum GetRecordsViewListingToPrint(WARepository repo, string sortColumn, bool sortAsc, ref List<NewXmlColumnInstance> columns,
            RecordsSubview subview, string listingFilter, Search search, bool includeSubfolders, FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            return PrintIdsWithSubfolders(repo, GetResultIds(search), null, sortColumn, sortAsc, ref columns, "records", includeSubfolders, crawler, exportOperation);
        }

        private static EntryListingDatum PrintIdsWithSubfolders(WARepository repo, int[] ids, string listingFilter, string sortColumn, bool sortAsc,
            ref List<NewXmlColumnInstance> columns, string layout, bool includeSubfolders, FolderCrawledDelegate crawler, ExportEntry exportOperation)
        {
            if (columns == null)
            {
                columns = repo.NewColumnDisplayManager.GetColumns(layout);
            }
            EntryListingDatum datum = PrintEntries(repo, ids, listingFilter, sortColumn, sortAsc, columns);
            if (includeSubfolders)
            {
                int crawled = 0;
                bool cancel = false;
                foreach (int id in ids)
                {
                    FolderInfo folder = null;
                    try
                    {
                        folder = Entry.GetEntryInfo(id, repo.Session) as FolderInfo;
                    }
                    catch (ObjectNotFoundException)
                    {
                    }
                    if (folder != null && !cancel)
                    {
                        CrawlForPrint(repo, folder, listingFilter, columns, true, datum, crawler, exportOperation, ref crawled, ref cancel);
                    }
                }
            }
            return datum;
        }

        /// <summary>
        /// Adds the folder's children to the datum and, with descendants, each subfolder's in turn,
        /// telling the crawler of each folder done (a folder that cannot be listed is told as an
        /// error and skipped); stops when the crawler cancels.
        /// </summary>
        private static void CrawlForPrint(WARepository repo, FolderInfo folder, string listingFilter, List<NewXmlColumnInstance> columns, bool descendants,
            EntryListingDatum datum, FolderCrawledDelegate crawler, ExportEntry exportOperation, ref int crawled, ref bool cancel)
        {
            List<int> children = new List<int>();
            List<FolderInfo> subfolders = new List<FolderInfo>();
            string error = null;
            try
            {
                EntryListingSettings settings = new EntryListingSettings();
                settings.AddColumn(SystemColumn.Id);
                settings.AddColumn(SystemColumn.EntryType);
                using (FolderListing listing = folder.OpenFolderListing(settings))
                {
                    for (int i = 1; i <= listing.RowCount; i++)
                    {
                        int childId = (int)listing.GetDatum(i, SystemColumn.Id);
                        children.Add(childId);
                        if ((EntryType)listing.GetDatum(i, SystemColumn.EntryType) == EntryType.Folder)
                        {
                            subfolders.Add((FolderInfo)Entry.GetEntryInfo(childId, repo.Session));
                        }
                    }
                }
                datum.Combine(PrintEntries(repo, children.ToArray(), listingFilter, null, false, columns));
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            crawled++;
            if (crawler != null)
            {
                crawler(exportOperation, crawled, folder.Path, ref cancel, error);
            }
            if (!descendants)
            {
                return;
            }
            foreach (FolderInfo subfolder in subfolders)
            {
                if (cancel)
                {
                    return;
                }
                CrawlForPrint(repo, subfolder, listingFilter, columns, true, datum, crawler, exportOperation, ref crawled, ref cancel);
            }
        }

        /// <summary>
        /// One row per entry (those the user may see, and that the listing filter, a search
        /// condition, finds), with the columns' values as the listing shows them and as they are,
        /// folders first and sorted by the column named (a field or a system column's code), by
        /// name when none is.
        /// </summary>
        private static EntryListingDatum PrintEntries(WARepository repo, int[] ids, string listingFilter, string sortColumn, bool sortAsc, List<NewXmlColumnInstance> columns)
        {
            if (!string.IsNullOrEmpty(listingFilter) && ids.Length > 0)
            {
                using (Search filter = new Search(repo.Session, listingFilter))
                {
                    filter.BeginRun(true);
                    HashSet<int> found = new HashSet<int>(GetResultIds(filter));
                    ids = ids.Where(found.Contains).ToArray();
                }
            }
            EntryListingSettings settings = new EntryListingSettings();
            settings.GroupByEntryType = true;
            List<string> names = new List<string>();
            List<bool> numeric = new List<bool>();
            List<bool> isField = new List<bool>();
            foreach (NewXmlColumnInstance column in columns)
            {
                SystemColumn systemColumn;
                if (column.m_nColumnType == NewXmlColumnType.System && ColumnHelper.Decode(column.m_strColCode, out systemColumn))
                {
                    settings.AddColumn(systemColumn);
                    names.Add(StringTable.Localize(systemColumn));
                    numeric.Add(false);
                    isField.Add(false);
                }
                else if (column.m_nColumnType == NewXmlColumnType.Field)
                {
                    settings.AddColumn(column.m_strColCode);
                    names.Add(column.m_strColCode);
                    numeric.Add(repo.FieldCache.IsFieldNumeric(repo, column.m_strColCode));
                    isField.Add(true);
                }
            }
            if (!string.IsNullOrEmpty(sortColumn))
            {
                SystemColumn systemSort;
                ColumnSpecifier sortBy = ColumnHelper.Decode(sortColumn, out systemSort) ? new ColumnSpecifier(systemSort) : new ColumnSpecifier(sortColumn);
                settings.SetSortColumn(sortBy, sortAsc ? SortDirection.Ascending : SortDirection.Descending);
            }
            ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
            EntryListingDatum datum = new EntryListingDatum();
            datum.columnNames = names.ToArray();
            datum.isNumeric = numeric.ToArray();
            datum.isField = isField.ToArray();
            using (SingleEntryListing listing = new SingleEntryListing(ids, settings, repo.Session))
            {
                datum.result = new string[listing.RowCount][];
                datum.rawResult = new object[listing.RowCount][];
                for (int i = 1; i <= listing.RowCount; i++)
                {
                    string[] row = new string[names.Count];
                    object[] raw = new object[names.Count];
                    for (int c = 1; c <= names.Count; c++)
                    {
                        ColumnSpecifier column = settings.Columns[c - 1];
                        raw[c - 1] = listing.GetDatum(i, c);
                        row[c - 1] = column.IsSystemColumn ? StringTable.ColumnToStringByDatum(raw[c - 1], listing.GetDatumAsString(i, c), column.ColumnType, locale)
                            : listing.GetDatumAsString(i, c);
                    }
                    datum.result[i - 1] = row;
                    datum.rawResult[i - 1] = raw;
                }
            }
            datum.count = datum.total = datum.result.Length;
            return datum;
        }

        private static object RecycleBinValue(RecycleBinListingRow row, RecycleBinColumn column)
        {
            switch (column)
            {
                case RecycleBinColumn.ID: return row.Id;
                case RecycleBinColumn.NAME: return row.Name;
                case RecycleBinColumn.TYPE: return row.EntryType;
                case RecycleBinColumn.PARENTPATH: return row.ParentPath;
                case RecycleBinColumn.DELETEDDATETIME: return row.DeletedTime;
                case RecycleBinColumn.DELETERNAME: return row.DeleterName;
                case RecycleBinColumn.CREATEDDATETIME: return row.CreatedTime;
                case RecycleBinColumn.PAGECOUNT: return row.PageCount;
                case RecycleBinColumn.FILESIZE: return row.FileSize;
                case RecycleBinColumn.EXTENSION: return row.Extension;
                case RecycleBinColumn.EntryId: return row.EntryId;
                default: return null;
            }
        }

        /// <summary>The ids of the search's results, in their order.</summary>
        internal static int[] GetResultIds(Search search)
        {
            List<int> ids = new List<int>();
            SearchListingSettings settings = new SearchListingSettings();
            settings.AddColumn(SystemColumn.Id);
            using (SearchResultListing listing = search.GetResultListing(settings))
            {
                for (int i = 1; i <= listing.RowCount; i++)
                {
                    ids.Add((int)listing.GetRowData(i)[SystemColumn.Id]);
                }
            }
            return ids.ToArray();
        }
    }
}
