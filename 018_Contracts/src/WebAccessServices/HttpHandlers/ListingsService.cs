/*
 * Exposes repository listings as web methods: folder contents, recent and in-use documents,
 * recycle bin, starred and shared entries, records-management subviews and search results, plus
 * next/previous navigation and search control. Each web method resolves the caller's repository
 * from the session by name and hands the real work to the static Listings or SearchListings
 * helpers. Most listing methods then stamp the result with a folder id and a view mode looked up
 * through ListingViewModeService. Many listings are built inside a DistributedLockWrapper keyed by
 * a lock name plus the repository instance GUID, so requests using the same name on one repository
 * instance take turns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;
using Newtonsoft.Json;
using Web.Util.Cloud;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Implementing IReadOnlySessionState lets ASP.NET give these handlers session data without the
    /// exclusive session write lock, so parallel requests from one session are not serialized by
    /// the session; ordering between listing calls comes only from the DistributedLockWrapper
    /// blocks below.
    /// </summary>
    public class ListingsService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, Contracts.WebAccess.IListingsService, System.Web.SessionState.IRequiresSessionState
    {
        public static readonly int DEFAULT_MAX_FOLDERS = 200;

        [WAWebMethod]
        public EntryListingDatum2 GetSimpleListing(string repoName, int folderId, bool includeDocuments,
                                                        bool includeShortcuts, bool includeFolders)
        {
            // Each web method traces its entry through the per-call tracer, then wraps its body so
            // any exception leaves in the form produced by ErrorHandler.Standardize.
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                // Uses the handler's WASession rather than resolving a repository here; the static
                // helper below does the work.
                return GetSimpleListingHelper(WASession, repoName, folderId, includeDocuments, includeShortcuts, includeFolders);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Being static, this can be called with any WebAccessSession and no handler instance. The
        /// flags change order on the way through: includeFolders moves ahead of includeDocuments
        /// and includeShortcuts in the call to Listings.GetFolderTreeListing.
        /// </summary>
        public static EntryListingDatum2 GetSimpleListingHelper(WebAccessSession WASession, string repoName, int folderId, bool includeDocuments,
                                                        bool includeShortcuts, bool includeFolders)
        {
            return Listings.GetFolderTreeListing(WASession, repoName, folderId, includeFolders, includeDocuments, includeShortcuts);
        }

        /// <summary>
        /// Turns client column names into SystemColumn values with Enum.TryParse, which is
        /// case-sensitive in this overload and also accepts numeric strings; names that fail to
        /// parse are dropped without error. A null input returns null, while an empty array returns
        /// an empty array; two names of which only one matches a member yield a one-element array.
        /// </summary>
        public static SystemColumn[] ConvertSystemColumns(string[] systemColumns)
        {
            SystemColumn[] convertedColumns = null;
            if (systemColumns != null)
            {
                var systemColumnList = new List<SystemColumn>();
                foreach (string sysCol in systemColumns)
                {
                    SystemColumn convertedCol;
                    if (Enum.TryParse(sysCol, out convertedCol))
                    {
                        systemColumnList.Add(convertedCol);
                    }
                }

                convertedColumns = systemColumnList.ToArray();
            }
            return convertedColumns;
        }

        [WAWebMethod]
        public EntryListingDatum2 GetFolderListing(string repoName, int folderId, int start, int count, int listingid, Contracts.WebAccess.SortColumn[] sortColumns, string listingFilter, string[] extraSysCols)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                EntryListingDatum2 datum;
                // The folder id -4 is routed to the recent-documents listing instead of a folder
                // listing. This path takes no distributed lock and honours only the first sort
                // column; with no sort columns it passes a null column name and sortColumnAsc
                // false.
                if (folderId == -4)
                {
                    string sortColumnName = null;
                    bool sortColumnAsc = false;
                    if (sortColumns != null && sortColumns.Length > 0)
                    {
                        sortColumnName = sortColumns[0].colName;
                        sortColumnAsc = sortColumns[0].sortAscending;
                    }

                    datum = Listings.GetRecentDocumentsListing(repo, sortColumnName, sortColumnAsc, ConvertSystemColumns(extraSysCols));
                }
                else
                {
                    // Ordinary folders are listed under FolderListingLock, the same lock name used
                    // by the docs-in-use and starred listings, so these three listings are
                    // serialized against each other on one repository instance.
                    using (new DistributedLockWrapper(repo.WebStorage, "FolderListingLock" + repo.InstanceGuid))
                    {
                        SortColumn2[] internalSortColumns = null;
                        // Every sort column is kept here, in order, unlike the recent-documents
                        // path, which uses only the first.
                        if (sortColumns != null)
                            internalSortColumns = sortColumns.Select(c => new SortColumn2(c.colName, c.sortAscending)).ToArray();

                        // start, count, listingid and the optional filter pass straight through to
                        // Listings.GetFolderListing.
                        datum = Listings.GetFolderListing(repo, folderId, start, count, listingid, internalSortColumns, listingFilter, ConvertSystemColumns(extraSysCols));
                    }
                }

                // The id and view mode are set after the lock is released; the id echoes the
                // requested folder id, so a recent-documents listing comes back with id -4.
                datum.id = folderId;
                datum.viewMode = ListingViewModeService.GetListingViewMode(repo, folderId).ToString();

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public EntryListingDatum2 GetRecycleBinFolderListing(string repoName, int folderId, int start, int count, int listingid, Contracts.WebAccess.SortColumn[] sortColumns)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                // Every folder id except -1 has its sign flipped, so 12 becomes -12, -12 becomes
                // 12, and -1 stays -1. The flipped value is what reaches GetRecycleBinListing, and
                // it is also stamped on the result and used for the view-mode lookup.
                if (folderId != -1)
                    folderId = folderId * -1;

                EntryListingDatum2 datum;
                string sortColumnName = null;
                bool sortColumnAsc = false;
                // Only the first sort column is forwarded; any later ones are ignored.
                if (sortColumns != null && sortColumns.Length > 0)
                {
                    sortColumnName = sortColumns[0].colName;
                    sortColumnAsc = sortColumns[0].sortAscending;
                }
                // Recycle bin listings use their own lock name, so they do not wait on
                // FolderListingLock.
                using (new DistributedLockWrapper(repo.WebStorage, "RecycleBinListingLock" + repo.InstanceGuid))
                {
                    // count is passed before start here, the reverse of the other Listings calls
                    // in this class.
                    datum = Listings.GetRecycleBinListing(repo, count, start, listingid, sortColumnName, sortColumnAsc, folderId);
                }

                datum.id = folderId;
                datum.viewMode = ListingViewModeService.GetListingViewMode(repo, folderId).ToString();

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public EntryListingDatum2 GetDocsInUseFolderListing(string repoName, int start, int count, Contracts.WebAccess.SortColumn[] sortColumns, string[] extraSysCols)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                EntryListingDatum2 datum;
                string sortColumnName = null;
                bool sortColumnAsc = false;
                if (sortColumns != null && sortColumns.Length > 0)
                {
                    sortColumnName = sortColumns[0].colName;
                    sortColumnAsc = sortColumns[0].sortAscending;
                }

                using (new DistributedLockWrapper(repo.WebStorage, "FolderListingLock" + repo.InstanceGuid))
                {
                    datum = Listings.GetDocsInUseListing(repo, start, count, sortColumnName, sortColumnAsc, ConvertSystemColumns(extraSysCols));
                }

                // This listing takes no folder id; the fixed id -5 is stamped on it and is also
                // used for its view-mode lookup.
                datum.id = -5;
                datum.viewMode = ListingViewModeService.GetListingViewMode(repo, -5).ToString();

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public EntryListingDatum2 GetSharedListing(string repoName, int start, int count, int listingid, Contracts.WebAccess.SortColumn[] sortColumns, int shareFilterOption)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                // Two gates must pass before any repository work. The first is the Secure Share
                // setting in the web configuration. The second applies in Software operation mode
                // only: the current claims must carry an account id, and that account's
                // EnableFileShare feature flag must be on.
                if (!WAConfigHelper.GetConfiguration().FileShareSettings.Enabled)
                {
                    throw new Exception("Secure Share is not enabled");
                }

                if (OperationMode.Mode == Mode.Software)
                {
                    var accountId = Web.Util.Cloud.ClaimsReader.GetCurrentClaims().AccountId;

                    if (string.IsNullOrEmpty(accountId))
                    {
                        // A missing account id fails with the localized no-claims message rather
                        // than the not-enabled one.
                        throw new Exception(StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
                    }

                    if (!FeatureFlagsManager.GetFeatureFlags(accountId).EnableFileShare)
                    {
                        throw new Exception("Secure Share is not enabled");
                    }
                }

                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                SortColumn2[] internalSortColumns = null;
                if (sortColumns != null)
                    internalSortColumns = sortColumns.Select(c => new SortColumn2(c.colName, c.sortAscending)).ToArray();

                // Unlike the folder, starred and search listings, the shares listing is fetched
                // without a distributed lock; every sort column and shareFilterOption pass through
                // as given.
                EntryListingDatum2 datum = Listings.GetFileSharesListing(repo, start, count, listingid, internalSortColumns, shareFilterOption);

                // Shared listings carry the fixed id -3 for both the result and the view-mode
                // lookup.
                datum.id = -3;
                datum.viewMode = ListingViewModeService.GetListingViewMode(repo, -3).ToString();

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public EntryListingDatum2 GetStarredEntriesFolderListing(string repoName, int start, int count, Contracts.WebAccess.SortColumn[] sortColumns, string[] extraSysCols)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                EntryListingDatum2 datum;
                // Starred entries use FolderListingLock, so a starred listing waits for any folder
                // or docs-in-use listing already running on the same repository instance.
                using (new DistributedLockWrapper(repo.WebStorage, "FolderListingLock" + repo.InstanceGuid))
                {
                    SortColumn2[] internalSortColumns = null;
                    if (sortColumns != null)
                        internalSortColumns = sortColumns.Select(c => new SortColumn2(c.colName, c.sortAscending)).ToArray();
                    datum = Listings.GetStarredEntryListing(repo, start, count, internalSortColumns, ConvertSystemColumns(extraSysCols));
                }

                datum.id = -6;
                datum.viewMode = ListingViewModeService.GetListingViewMode(repo, -6).ToString();

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public EntryListingDatum2 GetRecordsViewListing(string repoName, int start, int count, Contracts.WebAccess.SortColumn[] sortColumns, string subviewname,
            bool forceRmRefresh, string listingFilter, string[] extraSysCols)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                EntryListingDatum2 datum;

                Listings.RecordsSubview subview = Listings.ParseRecordsSubview(subviewname);
                // A subview that parses to Initial is rejected before any lock name is chosen or
                // lock taken.
                if (subview == Listings.RecordsSubview.Initial)
                {
                    throw new Exception("Invalid records subview");
                }

                string listingLockName = null;

                // Each records subview gets its own lock name, so different subviews can be listed
                // at the same time while two requests for the same subview on one repository
                // instance are serialized.
                switch (subview)
                {
                    case Listings.RecordsSubview.CutoffFolders:
                        listingLockName = "CutoffFoldersListingLock";
                        break;
                    case Listings.RecordsSubview.Cutoff:
                        listingLockName = "CutoffListingLock";
                        break;
                    case Listings.RecordsSubview.DispositionFolders:
                        listingLockName = "DispositionFoldersListingLock";
                        break;
                    case Listings.RecordsSubview.Disposition:
                        listingLockName = "DispositionListingLock";
                        break;
                    case Listings.RecordsSubview.Reviewable:
                        listingLockName = "ReviewableListingLock";
                        break;
                    case Listings.RecordsSubview.Frozen:
                        listingLockName = "FrozenListingLock";
                        break;
                    case Listings.RecordsSubview.Record:
                        listingLockName = "RecordListingLock";
                        break;
                }

                using (new DistributedLockWrapper(repo.WebStorage, listingLockName + repo.InstanceGuid))
                {
                    SortColumn2[] internalSortColumns = null;
                    if (sortColumns != null)
                        internalSortColumns = sortColumns.Select(c => new SortColumn2(c.colName, c.sortAscending)).ToArray();
                    // forceRmRefresh and listingFilter pass through unchanged, along with the full
                    // set of sort columns.
                    datum = Listings.GetRecordsViewListing(repo, start, count, internalSortColumns, subview, forceRmRefresh, listingFilter, ConvertSystemColumns(extraSysCols));

                    // A null listing is returned directly from inside the using block; disposal of
                    // the lock wrapper still runs on that early return, and no id or view mode is
                    // set.
                    if (datum == null)
                    {
                        return null;
                    }
                }
                // Records listings carry the fixed id -7 for both the result and the view-mode
                // lookup.
                datum.id = -7;
                datum.viewMode = ListingViewModeService.GetListingViewMode(repo, -7).ToString();

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public object GetNextPrevEntry(string repoName, int folderId, int listingId, int currDocId, string entryName, string searchHandle, int currRowNumber)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                IStateServer session = repository.WebStorage;
                // The previous/next cache marker is read from session-scoped in-memory web
                // storage; it names the listing id, folder id and listing key that the cached rows
                // belong to.
                ActivePrevNextCacheIds cacheIds = session.GetStorage<ActivePrevNextCacheIds>("ActivePrevNextCacheKey", WebStorageTech.ApplicationMemory, WebStorageType.Session).Read();

                // The cache is used only when the marker matches both the requested listing id and
                // folder id, and that listing key's row dictionary has an entry for the current
                // row number. The row number is looked up as a decimal string key, so row 7 looks
                // up "7". Any miss falls through to the search or folder paths below.
                if (cacheIds != null && cacheIds.listingId == listingId && cacheIds.listingFolderId == folderId &&
                    session.GetDictionary<PrevNextDoc>(string.Format("ActivePrevNextCache/{0}", cacheIds.listingKey), true, WebStorageTech.ApplicationMemory, WebStorageType.Session).TryGetValue(currRowNumber.ToString(), out PrevNextDoc currDoc)) //If Cache exists, pull from Cache, otherwise pull from repo
                {
                    return currDoc;
                }
                else if (!string.IsNullOrEmpty(searchHandle))
                {
                    // With no cache hit, a non-empty search handle means the entry is resolved
                    // from the search results rather than from the folder listing.
                    return Listings.GetNextPreviousDocumentSearch(repository, listingId, currRowNumber, searchHandle, currDocId);
                }
                else
                {
                    var currentListing = repository.ActiveFolderListing.CurrentListingObject;
                    // A non-positive FolderListingID on the active listing is treated as 0, so a
                    // request with listingId 0 matches an active id of -1 or 0. Any other mismatch
                    // returns null without querying the repository.
                    int currentListingId = currentListing.FolderListingID > 0 ? currentListing.FolderListingID : 0;
                    if (listingId != currentListingId)
                    {
                        //this listing does not match current listing, return
                        return null;
                    }

                    return Listings.GetNextPreviousDocument(repository, listingId, currRowNumber, folderId, currDocId);
                }
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public SearchListingDatum2 GetSearchResultListing(string repoName, string searchHandle, int start, int count, int listingId, Contracts.WebAccess.SortColumn[] sortColumns, bool allowRankedSearchResultListing, string[] extraSysCols)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                SearchListingDatum2 datum;

                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // Ranked results are tried only for the first page (start == 1) of a parallel-mode
                // search, and only when the caller allows it. Later pages and other execution
                // modes go straight to the locked listing below.
                if (allowRankedSearchResultListing && start == 1)
                {
                    Search searchObj = repository.SearchCache.GetSearch(searchHandle);
                    if (searchObj.ExecutionMode == SearchExecutionMode.Parallel)
                    {
                        DateTime startWaitTime = DateTime.Now;
                        // Status is polled with 50 ms sleeps until the search stops reporting
                        // Incomplete. Once more than 5000 ms have passed since waiting began, the
                        // method returns null and leaves StreamedResults untouched.
                        while (searchObj.UpdateStatus() == SearchStatus.Incomplete)
                        {
                            DateTime curWaitTime = DateTime.Now;
                            var elapsedTime = curWaitTime.Subtract(startWaitTime);
                            if (elapsedTime.TotalMilliseconds > 5000)//max wait 5 seconds
                            {
                                return null;
                            }
                            Thread.Sleep(50);
                        }

                        // If building ranked results throws, the error is logged and execution
                        // continues to the ordinary listing path below.
                        try
                        {
                            datum = Listings.GetRankedSearchResults(repository, searchObj, start, count, ConvertSystemColumns(extraSysCols));
                            if (datum != null)
                            {
                                datum.viewMode = ListingViewModeService.GetListingViewMode(repository, -2).ToString();
                            }

                            // The streamed flag is set only after ranked results were built
                            // without an exception; a null datum still sets it.
                            repository.SearchCache.GetSearchInfo(searchHandle).StreamedResults = true; //Set the streamed results flag
                            return datum;
                        }
                        catch (Exception e)
                        {
                            Logger.LogImportantException(e);
                        }
                    }
                }

                // Reached by every request not answered by the ranked path, including one whose
                // ranked attempt threw, and the flag is cleared before the locked listing is
                // built.
                repository.SearchCache.GetSearchInfo(searchHandle).StreamedResults = false;

                using (new DistributedLockWrapper(repository.WebStorage, "SearchListingLock" + repository.InstanceGuid))
                {
                    SortColumn2[] internalSortColumns = null;
                    if (sortColumns != null)
                        internalSortColumns = sortColumns.Select(c => new SortColumn2(c.colName, c.sortAscending)).ToArray();

                    datum = Listings.GetSearchResultListing(repository, searchHandle, start, count, listingId, internalSortColumns, ConvertSystemColumns(extraSysCols));
                }

                if (datum != null)
                {
                    // Search results take their view mode from the fixed id -2, but unlike folder
                    // listings no id is stamped on the datum.
                    datum.viewMode = ListingViewModeService.GetListingViewMode(repository, -2).ToString();
                }

                return datum;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public string RunSearch(string repoName, string searchSyntax, string dateFormat, bool allowRankedSearchResultListing, string searchXml, string serializedQuickSearch)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                // The search inputs pass through unchanged to SearchListings.RunSearch, which
                // receives the raw session and repository name rather than a resolved repository;
                // its string result is returned as is.
                return SearchListings.RunSearch(context.Session, repoName, searchSyntax, dateFormat, allowRankedSearchResultListing, searchXml, serializedQuickSearch);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public string RunSearchInRecycleBin(string repoName, string searchSyntax, string dateFormat)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                return SearchListings.RunSearchInRecycleBin(context.Session, repoName, searchSyntax, dateFormat);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public bool CancelSearch(string repoName, string searchHandle)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                var cancelled = false;
                // A null or empty handle is reported as not cancelled without calling
                // SearchListings.
                if (!string.IsNullOrEmpty(searchHandle))
                {
                    cancelled = SearchListings.CancelSearch(context.Session, repoName, searchHandle);
                }

                return cancelled;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public int[] GetPathToRoot(string repoName, int folderId, int start, int rootid)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                return Listings.GetPathToRoot(ConnectionManager.GetRepositoryHelper(context.Session, repoName), folderId, rootid);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public bool CancelRecordsSearch(string repoName)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The connection is checked before records-listing state is read.
                repo.CheckConnected();

                string uuid;
                // The current records-search uuid is read under the repository's
                // ActiveRecordsListingLock, but the cancellation runs after that lock is released,
                // so the lock is held only for the read.
                using (new Web.Util.LockWrapper(repo.ActiveRecordsListingLock))
                {
                    uuid = repo.ActiveRecordsListing.RecordsListingCurrentSearchUuid;
                }

                // When no records-search uuid is set, the method returns false without calling
                // Listings.
                return uuid == null ? false : Listings.CancelCurrentRecordsSearch(uuid, repo);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public ContextHitListingDatum GetContextHitListing(string repoName, int entryId, int count, int start, string search, string searchhandle)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The arguments change order here: search moves ahead of count and start in the
                // SearchListings call.
                return SearchListings.GetContextHitListing(repository, entryId, search, count, start, searchhandle);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        [WAWebMethod]
        public SNHistoryListingDatum StickyNoteHistoryListing(string repoName, int documentId, string strPageId, string SNoteID)
        {
            CallTracer tracer = CallTracer.GetCallTracer();
            tracer.TraceMethod();
            try
            {
                // An unparseable note or page id falls back to 0, because TryParse sets its out
                // value to 0 on failure. The page id is parsed as a long and then narrowed to int
                // for the call.
                int iSNoteID = 0; int.TryParse(SNoteID, out iSNoteID);
                long iPageID = 0; long.TryParse(strPageId, out iPageID);
                // GetSNHistoryListing receives the session and repository name rather than a
                // resolved repository.
                return Listings.GetSNHistoryListing(context.Session, repoName, documentId, (int)iPageID, iSNoteID);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
    }
}
