using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The listings of the newer repository API that 018's ListingsService and EntryPickerService
    /// ask for: folder, folder tree, recent, in use, starred, shared, records, recycle bin and
    /// search result pages as EntryListingDatum2/SearchListingDatum2, and the path to the root.
    /// </summary>
    public partial class Listings
    {
        private const int ROOT_FOLDER_ID = 1;

        /// <summary>
        /// The ids of the folders from folderId up to rootId (the repository root when rootId is
        /// not above 0), the folder first; the walk stops at the root.
        /// </summary>
        public static int[] GetPathToRoot(WARepository repo, int folderId, int rootId)
        {
            int stop = rootId > 0 ? rootId : ROOT_FOLDER_ID;
            List<int> path = new List<int>();
            EntryInfo entry = Entry.GetEntryInfo(folderId, repo.Session);
            while (true)
            {
                path.Add(entry.Id);
                if (entry.Id == stop || entry.Id == ROOT_FOLDER_ID)
                {
                    break;
                }
                entry = Entry.GetEntryInfo(entry.ParentId, repo.Session);
            }
            return path.ToArray();
        }

        /// <summary>The system columns every row carries, whatever the layout shows: under the keys "id", "name", "type" and "extension".</summary>
        private static readonly KeyValuePair<string, SystemColumn>[] s_rowColumns =
        {
            new KeyValuePair<string, SystemColumn>("id", SystemColumn.Id),
            new KeyValuePair<string, SystemColumn>("name", SystemColumn.Name),
            new KeyValuePair<string, SystemColumn>("type", SystemColumn.EntryType),
            new KeyValuePair<string, SystemColumn>("extension", SystemColumn.Extension),
        };

        /// <summary>The newest documents that the recent documents listing shows.</summary>
        private const int RECENT_DOCUMENTS_COUNT = 50;

        /// <summary>
        /// The listing settings of a layout: its system and field columns, then the extra system
        /// columns, each as a ListingColumn (system columns by their SystemColumn name, fields as
        /// "FIELDID_&lt;id&gt;"), sorted by the first sort column given, else the layout's first.
        /// </summary>
        private static T ListingSettings2<T>(WARepository repo, List<NewXmlColumnInstance> layout, SystemColumn[] extraSysCols, SortColumn2[] sortColumns,
            List<ListingColumn> columns, out SortColumn2[] sortedBy) where T : EntryListingBaseSettings, new()
        {
            T settings = new T();
            foreach (NewXmlColumnInstance column in layout ?? new List<NewXmlColumnInstance>())
            {
                SystemColumn systemColumn;
                if (column.m_nColumnType == NewXmlColumnType.System && ColumnHelper.Decode(column.m_strColCode, out systemColumn))
                {
                    AddSystemColumn2(settings, columns, systemColumn, column.m_nWidth);
                }
                else if (column.m_nColumnType == NewXmlColumnType.Field && !columns.Any(c => !c.systemCol && c.realName == column.m_strColCode))
                {
                    int fieldId = repo.FieldCache.GetFieldId(repo, column.m_strColCode);
                    settings.AddColumn(column.m_strColCode);
                    columns.Add(new ListingColumn
                    {
                        name = "FIELDID_" + fieldId,
                        displayName = column.m_strColCode,
                        realName = column.m_strColCode,
                        fieldId = fieldId,
                        width = column.m_nWidth,
                        isNumericColumn = repo.FieldCache.IsFieldNumeric(repo, column.m_strColCode),
                        fieldType = repo.FieldCache.GetFieldDefinition(repo, fieldId).type
                    });
                }
            }
            foreach (SystemColumn extra in extraSysCols ?? new SystemColumn[0])
            {
                AddSystemColumn2(settings, columns, extra, 0);
            }

            sortedBy = null;
            if (sortColumns != null && sortColumns.Length > 0)
            {
                sortedBy = new[] { sortColumns[0] };
            }
            else
            {
                NewXmlColumnInstance first = (layout ?? new List<NewXmlColumnInstance>()).Where(c => c.m_nSortPriority > 0).OrderBy(c => c.m_nSortPriority).FirstOrDefault();
                SystemColumn systemColumn;
                if (first != null && first.m_nColumnType == NewXmlColumnType.System && ColumnHelper.Decode(first.m_strColCode, out systemColumn))
                {
                    sortedBy = new[] { new SortColumn2(ColumnName2(systemColumn), first.m_bSortAscending) };
                }
                else if (first != null && first.m_nColumnType == NewXmlColumnType.Field)
                {
                    sortedBy = new[] { new SortColumn2(first.m_strColCode, first.m_bSortAscending) };
                }
            }
            if (sortedBy != null)
            {
                settings.SetSortColumn(SortSpecifier2(repo, sortedBy[0].colName), sortedBy[0].sortAscending ? SortDirection.Ascending : SortDirection.Descending);
            }
            return settings;
        }

        /// <summary>A column's name: the first of the names it goes by (ToString may give any of them).</summary>
        private static string ColumnName2(Enum column)
        {
            return column.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .First(f => f.GetValue(null).Equals(column)).Name;
        }

        private static void AddSystemColumn2(EntryListingBaseSettings settings, List<ListingColumn> columns, SystemColumn column, int width)
        {
            string name = ColumnName2(column);
            if (columns.Any(c => c.systemCol && c.realName == name))
            {
                return;
            }
            settings.AddColumn(column);
            columns.Add(new ListingColumn { name = name, realName = name, displayName = StringTable.Localize(column), systemCol = true, width = width });
        }

        /// <summary>A sort column's name: a SystemColumn name, "FIELDID_&lt;id&gt;", or a field's name.</summary>
        private static ColumnSpecifier SortSpecifier2(WARepository repo, string colName)
        {
            SystemColumn systemColumn;
            if (Enum.TryParse(colName, out systemColumn))
            {
                return new ColumnSpecifier(systemColumn);
            }
            const string FIELD_ID = "FIELDID_";
            int fieldId;
            if (colName.StartsWith(FIELD_ID) && int.TryParse(colName.Substring(FIELD_ID.Length), out fieldId))
            {
                return new ColumnSpecifier(repo.FieldCache.GetFieldName(repo, fieldId));
            }
            return new ColumnSpecifier(colName);
        }

        /// <summary>
        /// Fills a page of a listing: the rows that keep lets through (all when null), count of
        /// them (the rest when count is not above 0) from the start-th (1 is the first), each row
        /// by column name with the entry's id, name, type and extension, and its rights.
        /// </summary>
        private static T Page2<T>(T ret, WARepository repo, EntryListingBase listing, List<ListingColumn> columns, SortColumn2[] sortedBy,
            int start, int count, int listingId, Func<EntryListingBase, int, bool> keep) where T : ListingDatum2
        {
            List<int> rows = Enumerable.Range(1, listing.RowCount).Where(r => keep == null || keep(listing, r)).ToList();
            int first = Math.Max(start, 1);
            List<int> page = rows.Skip(first - 1).Take(count > 0 ? count : int.MaxValue).ToList();
            ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();

            ret.start = first;
            ret.count = page.Count;
            ret.total = rows.Count;
            ret.listingid = listingId;
            ret.columns = columns.ToArray();
            ret.sortColumns = sortedBy;
            ret.result = new Dictionary<string, string>[page.Count];
            ret.permissions = new string[page.Count];
            for (int i = 0; i < page.Count; i++)
            {
                int row = page[i];
                Dictionary<string, string> values = new Dictionary<string, string>();
                for (int c = 0; c < columns.Count; c++)
                {
                    ListingColumn column = columns[c];
                    SystemColumn systemColumn;
                    if (column.systemCol && Enum.TryParse(column.realName, out systemColumn))
                    {
                        values[column.name] = StringTable.ColumnToStringByDatum(listing.GetDatum(row, systemColumn), listing.GetDatumAsString(row, systemColumn), systemColumn, locale);
                    }
                    else
                    {
                        values[column.name] = listing.GetDatumAsString(row, listing.GetColumnNumber(column.realName));
                    }
                }
                foreach (KeyValuePair<string, SystemColumn> rowColumn in s_rowColumns)
                {
                    object datum = listing.GetDatum(row, rowColumn.Value);
                    values[rowColumn.Key] = datum == null ? "" : (datum is Enum ? ((int)datum).ToString(CultureInfo.InvariantCulture) : Convert.ToString(datum, CultureInfo.InvariantCulture));
                }
                ret.result[i] = values;
                ret.permissions[i] = ((int)(EntryRights)listing.GetDatum(row, SystemColumn.Permissions)).ToString(CultureInfo.InvariantCulture);
            }
            return ret;
        }

        /// <summary>The columns a folder shows: its own layout when the user keeps one for each folder, else that of all folders.</summary>
        private static List<NewXmlColumnInstance> FolderLayout2(WARepository repo, FolderInfo folder)
        {
            return repo.SettingsCache.GetUserSettings(repo, true).ColumnsDifferentForEachFolder
                ? repo.NewColumnDisplayManager.GetColumns(folder)
                : repo.NewColumnDisplayManager.GetColumns("allfolders");
        }

        /// <summary>
        /// A page of a folder's entries with the folder's columns and the extra system columns,
        /// sorted as asked (else as the layout says); a listing filter keeps the entries whose name
        /// holds it (case ignored). The listing becomes the session's active folder listing (for
        /// the document viewer's previous and next), under a new id unless listingId names it.
        /// </summary>
        public static EntryListingDatum2 GetFolderListing(WARepository repo, int folderId, int start, int count, int listingId, SortColumn2[] sortColumns,
            string listingFilter, SystemColumn[] extraSysCols)
        {
            FolderInfo folder = Folder.GetFolderInfo(folderId, repo.Session);
            List<ListingColumn> columns = new List<ListingColumn>();
            SortColumn2[] sortedBy;
            EntryListingSettings settings = ListingSettings2<EntryListingSettings>(repo, FolderLayout2(repo, folder), extraSysCols, sortColumns, columns, out sortedBy);
            settings.GroupByEntryType = true;
            FolderListing listing = folder.OpenFolderListing(settings);

            ActiveFolderListingObject active = repo.ActiveFolderListing.CurrentListingObject;
            int id = listingId > 0 && listingId == active.FolderListingID ? listingId : repo.ActiveFolderListing.GetNextActiveListingId(active.FolderListingID);
            using (new Web.Util.LockWrapper(repo.ActiveFolderListingLock))
            {
                repo.ActiveFolderListing.FolderListingObject = listing;
                repo.ActiveFolderListing.Folder = folder;
                repo.ActiveFolderListing.FolderListingID = id;
                repo.ActiveFolderListing.ActiveListingSortColumns = sortedBy == null ? new List<SortColumn2>() : sortedBy.ToList();
                repo.ActiveFolderListing.FolderListingLastModified = DateTime.Now;
            }

            EntryListingDatum2 ret = Page2(new EntryListingDatum2(), repo, listing, columns, sortedBy, start, count, id,
                string.IsNullOrEmpty(listingFilter) ? null : (Func<EntryListingBase, int, bool>)((l, r) => l.GetDatumAsString(r, SystemColumn.Name).IndexOf(listingFilter, StringComparison.CurrentCultureIgnoreCase) >= 0));
            ret.id = folder.Id;
            ret.parentid = folder.Id == ROOT_FOLDER_ID ? -1 : folder.ParentId;
            ret.fullpath = folder.Path;
            ret.curfolderpermissions = (int)folder.GetEffectiveRights();
            return ret;
        }

        /// <summary>
        /// The entries of a folder as the folder tree shows them (name, type, whether it has
        /// subfolders), by name with folders first, limited to the kinds asked for.
        /// </summary>
        public static EntryListingDatum2 GetFolderTreeListing(Util.WebAccessSession waSession, string repoName, int folderId, bool includeFolders, bool includeDocuments, bool includeShortcuts)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(waSession, repoName);
            FolderInfo folder = Folder.GetFolderInfo(folderId, repo.Session);
            List<ListingColumn> columns = new List<ListingColumn>();
            SortColumn2[] sortedBy;
            EntryListingSettings settings = ListingSettings2<EntryListingSettings>(repo, null, new[] { SystemColumn.HasChildFolders }, new[] { new SortColumn2(ColumnName2(SystemColumn.Name), true) }, columns, out sortedBy);
            settings.GroupByEntryType = true;
            settings.EntryFilter = includeDocuments || includeShortcuts ? EntryTypeFilter.None : EntryTypeFilter.FilterFolder;
            using (FolderListing listing = folder.OpenFolderListing(settings))
            {
                EntryListingDatum2 ret = Page2(new EntryListingDatum2(), repo, listing, columns, sortedBy, 1, 0, 0, (l, r) =>
                {
                    EntryType type = (EntryType)l.GetDatum(r, SystemColumn.EntryType);
                    return type == EntryType.Document ? includeDocuments : type == EntryType.Shortcut ? includeShortcuts : includeFolders;
                });
                ret.id = folder.Id;
                ret.parentid = folder.Id == ROOT_FOLDER_ID ? -1 : folder.ParentId;
                ret.fullpath = folder.Path;
                ret.curfolderpermissions = (int)folder.GetEffectiveRights();
                return ret;
            }
        }

        /// <summary>The entries with the given ids that the user may see, as a search finds them (a search of no id finds none).</summary>
        private static SearchResultListing IdsListing2(WARepository repo, IEnumerable<int> ids, SearchListingSettings settings)
        {
            List<int> list = ids.Distinct().ToList();
            Search search = new Search(repo.Session, list.Count == 0 ? "{LF:id=0}" : string.Join("|", list.Select(id => "{LF:id=" + id + "}")));
            search.WillIncludeShortcuts = true;
            search.Run();
            return search.GetResultListing(settings);
        }

        private static EntryListingDatum2 SpecialListing2(WARepository repo, string layoutName, Func<SearchListingSettings, SearchResultListing> open, int start, int count, int listingId,
            SortColumn2[] sortColumns, SystemColumn[] extraSysCols, Func<EntryListingBase, int, bool> keep)
        {
            List<ListingColumn> columns = new List<ListingColumn>();
            SortColumn2[] sortedBy;
            SearchListingSettings settings = ListingSettings2<SearchListingSettings>(repo, repo.NewColumnDisplayManager.GetColumns(layoutName), extraSysCols, sortColumns, columns, out sortedBy);
            using (SearchResultListing listing = open(settings))
            {
                EntryListingDatum2 ret = Page2(new EntryListingDatum2(), repo, listing, columns, sortedBy, start, count, listingId, keep);
                ret.parentid = -1;
                return ret;
            }
        }

        private static SortColumn2[] SortBy2(string sortColumnName, bool sortAsc)
        {
            return string.IsNullOrEmpty(sortColumnName) ? null : new[] { new SortColumn2(sortColumnName, sortAsc) };
        }

        /// <summary>The newest documents of the repository (by modification time), with the "recent" layout's columns.</summary>
        public static EntryListingDatum2 GetRecentDocumentsListing(WARepository repo, string sortColumnName, bool sortAsc, SystemColumn[] extraSysCols)
        {
            List<int> newest;
            Search documents = new Search(repo.Session, "{LF:Type=\"D\"}");
            documents.Run();
            SearchListingSettings dateSettings = new SearchListingSettings();
            dateSettings.SetSortColumn(new ColumnSpecifier(SystemColumn.DateModified), SortDirection.Descending);
            using (SearchResultListing listing = documents.GetResultListing(dateSettings))
            {
                newest = Enumerable.Range(1, Math.Min(listing.RowCount, RECENT_DOCUMENTS_COUNT)).Select(r => (int)listing.GetDatum(r, SystemColumn.Id)).ToList();
            }
            return SpecialListing2(repo, "recent", s => IdsListing2(repo, newest, s), 1, 0, 0, SortBy2(sortColumnName, sortAsc), extraSysCols, null);
        }

        /// <summary>The documents that are checked out or locked (the repository's entry locks).</summary>
        public static EntryListingDatum2 GetDocsInUseListing(WARepository repo, int start, int count, string sortColumnName, bool sortAsc, SystemColumn[] extraSysCols)
        {
            List<int> ids = EntryLockListing.GetListing(repo.Session).Select(row => row.EntryId).ToList();
            return SpecialListing2(repo, "inuse", s => IdsListing2(repo, ids, s), start, count, 0, SortBy2(sortColumnName, sortAsc), extraSysCols, null);
        }

        /// <summary>The entries the user starred (the starred entries' user area).</summary>
        public static EntryListingDatum2 GetStarredEntryListing(WARepository repo, int start, int count, SortColumn2[] sortColumns, SystemColumn[] extraSysCols)
        {
            List<int> ids;
            using (UserAreaEntryListing starred = repo.StarredEntries.GetEntryListing(new EntryListingSettings()))
            {
                ids = Enumerable.Range(1, starred.RowCount).Select(r => (int)starred.GetDatum(r, SystemColumn.Id)).ToList();
            }
            return SpecialListing2(repo, "starred", s => IdsListing2(repo, ids, s), start, count, 0, sortColumns, extraSysCols, null);
        }

        /// <summary>
        /// The entries of a records view, as its search finds them (GetRecordsViewSearchCommand); a
        /// listing filter keeps the names holding it.
        /// </summary>
        public static EntryListingDatum2 GetRecordsViewListing(WARepository repo, int start, int count, SortColumn2[] sortColumns, RecordsSubview subview,
            bool forceRefresh, string listingFilter, SystemColumn[] extraSysCols)
        {
            int[] ids = GetRecordsViewIdsHelper(repo, GetRecordsSubviewName(subview));
            return SpecialListing2(repo, subview.ToString().ToLowerInvariant(), s => IdsListing2(repo, ids, s), start, count, 0, sortColumns, extraSysCols,
                string.IsNullOrEmpty(listingFilter) ? null : (Func<EntryListingBase, int, bool>)((l, r) => l.GetDatumAsString(r, SystemColumn.Name).IndexOf(listingFilter, StringComparison.CurrentCultureIgnoreCase) >= 0));
        }

        /// <summary>Cancels the records view's running search.</summary>
        public static bool CancelCurrentRecordsSearch(string uuid, WARepository repo)
        {
            repo.SearchCache.GetSearch(uuid).Cancel();
            return true;
        }

        /// <summary>
        /// The user's file shares (shareFilterOption 0), or all of the repository's, from the file
        /// share service: one row a share, newest first unless sorted by another of its columns.
        /// </summary>
        public static EntryListingDatum2 GetFileSharesListing(WARepository repo, int start, int count, int listingId, SortColumn2[] sortColumns, int shareFilterOption)
        {
            var client = Management.MetadataManagementHelper.GetFileShareClient(repo);
            var shares = shareFilterOption == 0 ? client.GetShareListingForUser(repo.TrusteeInfo.Sid.ToString()) : client.GetShareListing();
            string[] names = { "ShareId", "Recipient", "Sender", "SharedTime", "ExpirationTime", "Status", "Files" };
            Func<FileShare.DataObjects.FileShareInfo, Dictionary<string, string>> row = s => new Dictionary<string, string>
            {
                { "ShareId", s.ShareId }, { "Recipient", s.Recipient }, { "Sender", s.Sender }, { "SharedTime", s.SharedTimeString },
                { "ExpirationTime", s.ExpirationTimeString }, { "Status", s.Status },
                { "Files", string.Join(", ", (s.FileInfos ?? new FileShare.DataObjects.ShareFileInfo[0]).Select(f => f.Name)) }
            };
            SortColumn2 sort = sortColumns != null && sortColumns.Length > 0 && names.Contains(sortColumns[0].colName) ? sortColumns[0] : new SortColumn2("SharedTime", false);
            Func<FileShare.DataObjects.FileShareInfo, object> key = s => sort.colName == "SharedTime" ? (object)s.SharedTime : sort.colName == "ExpirationTime" ? (object)s.ExpirationTime : row(s)[sort.colName];
            var sorted = (sort.sortAscending ? shares.OrderBy(key) : shares.OrderByDescending(key)).ToList();
            var page = sorted.Skip(Math.Max(start, 1) - 1).Take(count > 0 ? count : int.MaxValue).ToList();
            return new EntryListingDatum2
            {
                start = Math.Max(start, 1),
                count = page.Count,
                total = sorted.Count,
                listingid = listingId,
                columns = names.Select(n => new ListingColumn { name = n, realName = n, displayName = n }).ToArray(),
                result = page.Select(row).ToArray(),
                permissions = page.Select(s => "0").ToArray(),
                sortColumns = new[] { sort },
                parentid = -1
            };
        }

        /// <summary>The recycle bin's columns that the store keeps (the default layout's, less the owner and the SQL id).</summary>
        private static readonly RecycleBinColumn[] s_recycleBinColumns =
        {
            RecycleBinColumn.Name, RecycleBinColumn.EntryType, RecycleBinColumn.Location, RecycleBinColumn.CreatedWhen, RecycleBinColumn.DeletedWhen, RecycleBinColumn.DeletedBy
        };

        private static string RecycleBinValue2(RecycleBinListingRow row, RecycleBinColumn column)
        {
            switch (column)
            {
                case RecycleBinColumn.Name: return row.Name;
                case RecycleBinColumn.EntryType: return row.EntryType.ToString();
                case RecycleBinColumn.Location: return row.ParentPath;
                case RecycleBinColumn.CreatedWhen: return row.CreatedTime.ToString(CultureInfo.CurrentCulture);
                case RecycleBinColumn.DeletedWhen: return row.DeletedTime.ToString(CultureInfo.CurrentCulture);
                case RecycleBinColumn.DeletedBy: return row.DeleterName;
                default: return "";
            }
        }

        /// <summary>
        /// A page of the recycle bin (folderId -1), sorted by a recycle bin column's name (newest
        /// deletions first by default); a folder id other than -1 keeps the deleted entries whose
        /// former parent path is that deleted folder's path.
        /// </summary>
        public static EntryListingDatum2 GetRecycleBinListing(WARepository repo, int count, int start, int listingId, string sortColumnName, bool sortAsc, int folderId)
        {
            RecycleBinColumn sortColumn;
            if (string.IsNullOrEmpty(sortColumnName) || !Enum.TryParse(sortColumnName, out sortColumn))
            {
                sortColumn = RecycleBinColumn.DeletedWhen;
                sortAsc = false;
            }
            using (RecycleBinListing listing = RecycleBin.GetListing(sortColumn, sortAsc ? SortDirection.Ascending : SortDirection.Descending, repo.Session))
            {
                List<RecycleBinListingRow> rows = listing.ToList();
                if (folderId != RECYCLEBINID)
                {
                    RecycleBinListingRow deletedFolder = rows.FirstOrDefault(r => r.EntryId == Math.Abs(folderId));
                    string path = deletedFolder == null ? null : deletedFolder.ParentPath.TrimEnd('\\') + "\\" + deletedFolder.Name;
                    rows = rows.Where(r => path != null && string.Equals(r.ParentPath.TrimEnd('\\'), path, StringComparison.OrdinalIgnoreCase)).ToList();
                }
                List<RecycleBinListingRow> page = rows.Skip(Math.Max(start, 1) - 1).Take(count > 0 ? count : int.MaxValue).ToList();
                return new EntryListingDatum2
                {
                    start = Math.Max(start, 1),
                    count = page.Count,
                    total = rows.Count,
                    listingid = listingId,
                    columns = s_recycleBinColumns.Select(c => new ListingColumn { name = ColumnName2(c), realName = ColumnName2(c), displayName = StringTable.Localize(c) }).ToArray(),
                    result = page.Select(r =>
                    {
                        Dictionary<string, string> values = s_recycleBinColumns.ToDictionary(c => ColumnName2(c), c => RecycleBinValue2(r, c));
                        values["id"] = r.EntryIdAsString;
                        values["rowid"] = r.Id.ToString(CultureInfo.InvariantCulture);
                        return values;
                    }).ToArray(),
                    permissions = page.Select(r => "0").ToArray(),
                    sortColumns = new[] { new SortColumn2(ColumnName2(sortColumn), sortAsc) },
                    isRecyclebinItem = true,
                    parentid = -1
                };
            }
        }

        /// <summary>
        /// A page of a search's results with the "search" layout's columns and the extra system
        /// columns, sorted as asked (else as the layout says).
        /// </summary>
        public static SearchListingDatum2 GetSearchResultListing(WARepository repo, string searchHandle, int start, int count, int listingId, SortColumn2[] sortColumns, SystemColumn[] extraSysCols)
        {
            Search search = repo.SearchCache.GetSearch(searchHandle);
            List<ListingColumn> columns = new List<ListingColumn>();
            SortColumn2[] sortedBy;
            SearchListingSettings settings = ListingSettings2<SearchListingSettings>(repo, repo.NewColumnDisplayManager.GetColumns("search"), extraSysCols, sortColumns, columns, out sortedBy);
            using (SearchResultListing listing = search.GetResultListing(settings))
            {
                SearchListingDatum2 ret = Page2(new SearchListingDatum2(), repo, listing, columns, sortedBy, start, count, listingId, null);
                ret.searchhandle = searchHandle;
                ret.hitcount = ret.total;
                ret.IsComplete = search.Status != SearchStatus.Running;
                ret.isSearchResultListing = true;
                return ret;
            }
        }

        /// <summary>A page of a search's results, the best hits first.</summary>
        public static SearchListingDatum2 GetRankedSearchResults(WARepository repo, Search search, int start, int count, SystemColumn[] extraSysCols)
        {
            List<ListingColumn> columns = new List<ListingColumn>();
            SortColumn2[] sortedBy;
            SearchListingSettings settings = ListingSettings2<SearchListingSettings>(repo, repo.NewColumnDisplayManager.GetColumns("search"), extraSysCols,
                new[] { new SortColumn2(ColumnName2(SystemColumn.RelevanceRanking), false) }, columns, out sortedBy);
            using (SearchResultListing listing = search.GetResultListing(settings))
            {
                SearchListingDatum2 ret = Page2(new SearchListingDatum2(), repo, listing, columns, sortedBy, start, count, 0, null);
                ret.searchhandle = search.Id.ToString();
                ret.hitcount = ret.total;
                ret.IsComplete = search.Status != SearchStatus.Running;
                ret.isSearchResultListing = true;
                ret.isRankedSearchResultListing = true;
                return ret;
            }
        }

        /// <summary>
        /// The documents before and after row currentRow of a listing: the nearest document row
        /// each way (0 and "" where there is none).
        /// </summary>
        private static PrevNextDoc PrevNext2(EntryListingBase listing, int currentRow, int listingId, int folderId)
        {
            PrevNextDoc doc = new PrevNextDoc { activeListingId = listingId, activeFolderId = folderId, nextEntryName = "", prevEntryName = "", nextEntryExtension = "", prevEntryExtension = "" };
            Func<int, bool> isDocument = r => (EntryType)listing.GetDatum(r, SystemColumn.EntryType) == EntryType.Document;
            int next = Enumerable.Range(currentRow + 1, Math.Max(listing.RowCount - currentRow, 0)).FirstOrDefault(isDocument);
            int prev = Enumerable.Range(1, Math.Max(Math.Min(currentRow - 1, listing.RowCount), 0)).Reverse().FirstOrDefault(isDocument);
            if (next > 0)
            {
                doc.nextID = (int)listing.GetDatum(next, SystemColumn.Id);
                doc.nextRowNumber = next;
                doc.nextEntryName = listing.GetDatumAsString(next, SystemColumn.Name);
                doc.nextEntryHasImage = (bool)listing.GetDatum(next, SystemColumn.HasImage);
                doc.nextEntryPageCount = (int)listing.GetDatum(next, SystemColumn.PageCount);
                doc.nextEntryExtension = listing.GetDatumAsString(next, SystemColumn.Extension);
            }
            if (prev > 0)
            {
                doc.prevID = (int)listing.GetDatum(prev, SystemColumn.Id);
                doc.prevRowNumber = prev;
                doc.prevEntryName = listing.GetDatumAsString(prev, SystemColumn.Name);
                doc.prevEntryHasImage = (bool)listing.GetDatum(prev, SystemColumn.HasImage);
                doc.prevEntryPageCount = (int)listing.GetDatum(prev, SystemColumn.PageCount);
                doc.prevEntryExtension = listing.GetDatumAsString(prev, SystemColumn.Extension);
            }
            return doc;
        }

        /// <summary>The documents before and after a row of the session's active folder listing.</summary>
        public static PrevNextDoc GetNextPreviousDocument(WARepository repo, int listingId, int currentRow, int folderId, int currentDocId)
        {
            return PrevNext2(repo.ActiveFolderListing.CurrentListingObject.FolderListingObject, currentRow, listingId, folderId);
        }

        /// <summary>The documents before and after a row of a search's results (by name).</summary>
        public static PrevNextDoc GetNextPreviousDocumentSearch(WARepository repo, int listingId, int currentRow, string searchHandle, int currentDocId)
        {
            SearchListingSettings settings = new SearchListingSettings();
            settings.SetSortColumn(new ColumnSpecifier(SystemColumn.Name), SortDirection.Ascending);
            using (SearchResultListing listing = repo.SearchCache.GetSearch(searchHandle).GetResultListing(settings))
            {
                return PrevNext2(listing, currentRow, listingId, -1);
            }
        }

        /// <summary>
        /// The folders from the root down to folderId, the root named after the repository.
        /// The path stops below a folder the user may not read, and is then not Complete.
        /// </summary>
        public static BreadCrumb GetBreadcrumb(int folderId, WARepository repo)
        {
            List<CrumbItem> crumbs = new List<CrumbItem>();
            bool complete = true;
            int id = folderId;
            while (true)
            {
                EntryInfo entry;
                try
                {
                    entry = Entry.GetEntryInfo(id, repo.Session);
                }
                catch (Exception ex)
                {
                    if (id == folderId)
                    {
                        throw;
                    }
                    Logger.LogInformationalException(ex);
                    complete = false;
                    break;
                }
                crumbs.Insert(0, new CrumbItem { Id = entry.Id, Name = entry.Id == ROOT_FOLDER_ID ? repo.Name : entry.Name });
                if (entry.Id == ROOT_FOLDER_ID)
                {
                    break;
                }
                id = entry.ParentId;
            }
            return new BreadCrumb { Crumbs = crumbs.ToArray(), Complete = complete };
        }
    }
}
