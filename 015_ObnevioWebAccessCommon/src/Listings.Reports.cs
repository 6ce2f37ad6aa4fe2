using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The entries of the listings' special views (documents in use, search results, records
    /// view) as the reports, briefcases and exports started on such a view take them.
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
        /// The search that lists a records view. The views select records by their records
        /// management state (cutoff, disposition, review, freeze), which the repository keeps no
        /// search terms for here, so a view cannot be searched.
        /// </summary>
        public static string GetRecordsViewSearchCommand(RecordsSubview subview, ISessionLocale locale)
        {
            throw new NotSupportedException("The records view '" + GetRecordsSubviewName(subview) + "' cannot be searched: the repository has no search terms for records management states.");
        }

        private static int[] GetResultIds(Search search)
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
