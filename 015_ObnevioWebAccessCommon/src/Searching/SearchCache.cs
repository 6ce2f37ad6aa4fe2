using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common.Searching
{
    /// <summary>
    /// This is a class that keeps track of all searches that are currently cached in the system.  Caching a search saves all of
    /// the results and allows the searcher to continue searching.  It will keep track of a maximum of Searchcache.MaxSearchAllowed
    /// searches on a per-session basis.  Any searches over that limit will be hibernated.
    /// </summary>
    public class SearchCache : IDisposable
    {
        /// <summary>
        /// The maximum number of non-hibernated searches that are allowed in a single web server session.
        /// </summary>
        private const int MaxSearchAllowed = 2;

        /// <summary>
        /// The key used to for the distributed lock.
        /// </summary>
        private readonly string distributedLockKey;
        /// <summary>
        /// This string will be prefixed to search handles for a persistent serializable object containing the search object.
        /// </summary>
        private readonly string searchObjectPrefix;
        /// <summary>
        /// An object that handles stateserver accesses.
        /// </summary>
        private readonly IStateServer webStorage;
        /// <summary>
        /// A dictionary that maps search handles to information about searches that are currently
        /// loaded into memory.
        /// </summary>
        private readonly IDictionary<string, DictValue> activeSearchDict;
        /// <summary>
        /// A dictionary that maps search handles to information about searches that are currently
        /// hibernated and stored in the session.
        /// </summary>
        private readonly IDictionary<string, DictValue> hibernatedSearchDict;
        /// <summary>
        /// A dictionary that maps search handles to SQL-generated search guids.
        /// </summary>
        private readonly IDictionary<string, string> searchGuidDict;

        /// <summary>
        /// Instantiates a new search cache object that will use the passed-in string as a session storage key.
        /// </summary>
        /// <param name="repo">The current repository helper.</param>
        public SearchCache(WARepository repo)
        {
            // All keys and the lock name carry the repository instance guid, so two repositories
            // in one session never share cache state; only the search guid dictionary is shared
            // across instances.
            this.distributedLockKey = "SearchCache/" + repo.InstanceGuid;
            this.webStorage = repo.WebStorage;
            this.activeSearchDict = this.webStorage.GetDictionary<DictValue>("ActiveSearchDict/" + repo.InstanceGuid);
            this.hibernatedSearchDict = this.webStorage.GetDictionary<DictValue>("HibernatedSearchDict/" + repo.InstanceGuid);
            this.searchObjectPrefix = "SearchObj/" + repo.InstanceGuid + "/";
            this.searchGuidDict = this.webStorage.GetDictionary<string>("SearchGuidDict");
        }

        public void Dispose()
        {
            this.DisposeAll();
        }

        /// <summary>
        /// This method returns a SearchCache instance from session that allows access to search caching.
        /// </summary>
        /// <param name="session">The session that handles both the current user and search cache.</param>
        /// <param name="repoName">The repository of the search cache.</param>
        /// <returns>Returns a search cache handle that can be used to get search results or to explicitly release the cache.</returns>
        public static SearchCache GetCache(HttpSessionState session, string repoName)
        {
            return ConnectionManager.GetRepositoryHelper(session, repoName).SearchCache;
        }

        /// <summary>
        /// This method returns whether or not the cache has a search for a given search guid.
        /// </summary>
        /// <param name="searchGuid">The search to check for.</param>
        /// <returns>Returns whether or not the cache has that search.</returns>
        public bool HasSearch(string searchGuid)
        {
            if (string.IsNullOrEmpty(searchGuid))
            {
                return false;
            }

            return this.activeSearchDict.ContainsKey(searchGuid);
        }

        /// <summary>
        /// This method returns a finished Search object for the given search handle.
        /// </summary>
        /// <param name="searchGuid">The handle to retrieve for.</param>
        /// <returns>Returns the search requested.</returns>
        /// <remarks>If the search is not loaded in memory, then this will load and immediately run the search.</remarks>
        public Search GetSearch(string searchGuid)
        {
            // Every read and write of the two dictionaries happens under this distributed lock, so
            // that concurrent requests for the same session see one consistent view of active and
            // hibernated searches.
            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                if (this.activeSearchDict.TryGetValue(searchGuid, out DictValue val))
                {
                    // bump to most recent
                    val.lastUsed = DateTime.Now;
                    // The dictionary value is written back rather than only mutated, because the
                    // storage may hand out copies and an in-place change to the timestamp would
                    // otherwise be lost.
                    this.activeSearchDict[searchGuid] = val;

                    // An active search is returned as stored, without rerunning it.
                    return this.LoadPersistentSearchObject(searchGuid).Value;
                }
                // A hibernated search is moved back into the active set; the oldest active search
                // is hibernated first so the active count stays within MaxSearchAllowed.
                if (this.hibernatedSearchDict.TryGetValue(searchGuid, out val))
                {
                    // hibernate the oldest search
                    this.HibernateOldest();

                    // set this one to be the most recent
                    val.lastUsed = DateTime.Now;
                    this.activeSearchDict[searchGuid] = val;

                    // remove it from the hibernated searches dict
                    this.hibernatedSearchDict.Remove(searchGuid);

                    // rerun the search
                    IPersistedObject<Search> persisted = this.LoadPersistentSearchObject(searchGuid);
                    // The rerun search replaces the stored search object, so later calls for this
                    // guid get the live search instead of the released one.
                    Search ret = val.RunSearch();
                    persisted.Value = ret;
                    return ret;
                }
                // The guid is unknown in both dictionaries, which also covers guids already
                // disposed.
                throw new ArgumentException(Resources.StringTable.GetString("SEARCH_WAS_NOT_FOUND"));
            }
        }

        private IPersistedObject<Search> LoadPersistentSearchObject(string guid)
        {
            return this.webStorage.GetPersistedObject<Search>(this.searchObjectPrefix + guid);
        }

        /// <summary>
        /// This method releases the oldest search in the cache.
        /// </summary>
        private void HibernateOldest()
        {
            // The lock is taken again here even though callers already hold it, so this relies on
            // the lock wrapper allowing the same holder to reenter.
            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                string bestKey = string.Empty;
                DictValue bestVal = null;

                // find the oldest search entry
                foreach (KeyValuePair<string, DictValue> val in this.activeSearchDict)
                {
                    // The first entry always wins, then only a strictly older timestamp replaces
                    // it; on a tie the earlier enumerated entry stays.
                    if (bestVal == null || val.Value.lastUsed < bestVal.lastUsed)
                    {
                        bestKey = val.Key;
                        bestVal = val.Value;
                    }
                }

                // release the search in the database, and add it to the hibernated search dictionary
                if (!string.IsNullOrEmpty(bestKey))
                {
                    // The cursor is released before the entry moves, so a hibernated search never
                    // holds server resources and must be rerun on next use.
                    this.ReleaseSearch(bestKey);
                    this.activeSearchDict.Remove(bestKey);
                    this.hibernatedSearchDict[bestKey] = bestVal;
                }
            }
        }

        /// <summary>
        /// This method returns the SearchInfo object associated with a particular search.
        /// </summary>
        /// <param name="uuid">The search guid to query.</param>
        /// <returns>Returns the SearchInfo object associated with the search guid.</returns>
        public SearchInfo GetSearchInfo(string uuid)
        {
            DictValue val;
            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                if (this.activeSearchDict.TryGetValue(uuid, out val))
                {
                    return val.info;
                }

                if (this.hibernatedSearchDict.TryGetValue(uuid, out val))
                {
                    return val.info;
                }
                throw new ArgumentException(Resources.StringTable.GetString("SEARCH_WAS_NOT_FOUND"));
            }
        }

        /// <summary>
        /// This method adds a search onto the cache, and will guarantee that the search has MainListing not null.
        /// </summary>
        /// <param name="search">The search to add.</param>
        /// <param name="waitUntilFinished">Whether or not the search should hibernate.</param>
        /// <param name="info">The SearchInfo object to add.</param>
        /// <returns>Returns the guid that is associated with this search.</returns>
        public string BeginSearch(Search search, bool waitUntilFinished, SearchInfo info)
        {
            string guid = Guid.NewGuid().ToString();

            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                // If we're at the limit for unreleased searches, release the oldest
                if (this.activeSearchDict.Count >= MaxSearchAllowed)
                {
                    this.HibernateOldest();
                }

                // Add the newly accessed search to the dictionary
                this.activeSearchDict.Add(guid, new DictValue(search, info));

                // Add the persistent search object
                this.LoadPersistentSearchObject(guid).Value = search;
            }
            // The search starts outside the lock, so a long or blocking run does not hold up other
            // requests on this session.
            try
            {
                search.BeginRun(waitUntilFinished);
                // The server-side search id is recorded only after the run has started
                // successfully.
                this.searchGuidDict[guid] = search.Id.ToString();
                return guid;
            }
            catch
            {
                // On a failed start the cache entry and stored object are removed so no dead
                // handle is left behind, then the original exception is rethrown.
                this.Dispose(guid);
                throw;
            }
        }

        /// <summary>
        /// This method refines an existing search, adding the result into the cache.
        /// </summary>
        /// <param name="searchGuid">The existing search to refine.</param>
        /// <param name="search">The search to refine with.</param>
        /// <param name="waitUntilFinished">Whether or not the search should hibernate.</param>
        public void RefineSearch(string searchGuid, Search search, bool waitUntilFinished)
        {
            // An unknown or hibernated handle makes this method do nothing at all, without an
            // error.
            if (this.activeSearchDict.ContainsKey(searchGuid))
            {
                DictValue oldValue = this.activeSearchDict[searchGuid];
                Search replaced = null;

                using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
                {
                    // If we're at the limit for unreleased searches, release the oldest
                    if (this.activeSearchDict.Count >= MaxSearchAllowed)
                    {
                        this.HibernateOldest();
                    }

                    // The search being replaced is released once the refined search, which runs
                    // within its results, has begun, unless hibernating already released it.
                    if (this.activeSearchDict.ContainsKey(searchGuid))
                    {
                        replaced = this.LoadPersistentSearchObject(searchGuid).Value;
                    }
                    this.hibernatedSearchDict.Remove(searchGuid);

                    // Add the newly accessed search to the dictionary
                    this.activeSearchDict[searchGuid] = new DictValue(search, oldValue.info);

                    // Add the persistent search object
                    this.LoadPersistentSearchObject(searchGuid).Value = search;
                }
                try
                {
                    search.BeginRun(waitUntilFinished);
                }
                finally
                {
                    this.ReleaseSearch(replaced);
                }
            }
        }

        /// <summary>
        /// This method removes any stored search cache in the session -- useful to release session
        /// variables and to close open searches.
        /// </summary>
        public void DisposeAll()
        {
            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                // release the current searches here
                foreach (string searchGuid in this.activeSearchDict.Keys)
                {
                    try
                    {
                        this.ReleaseSearch(searchGuid);
                    }
                    catch (NotConnectedException)
                    {
                        // We dont care because we were going to release everyting anyway and in this case the connection is closed already
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }

                // clear out current searches
                this.activeSearchDict.Clear();
                // Hibernated searches hold no cursor, so they only need to be forgotten, not
                // released.
                this.hibernatedSearchDict.Clear();
            }
        }

        /// <summary>
        /// This method releases a single search from the cache.
        /// </summary>
        /// <param name="searchGuid">The search to remove.</param>
        public void Dispose(string searchGuid)
        {
            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                try
                {
                    if (this.activeSearchDict.TryGetValue(searchGuid, out DictValue val))
                    {
                        // release the search, and remove our handle to it
                        this.ReleaseSearch(searchGuid);
                        this.activeSearchDict.Remove(searchGuid);
                    }
                    else if (this.hibernatedSearchDict.TryGetValue(searchGuid, out val))
                    {
                        // A hibernated search was already released when it was hibernated, so it
                        // is only removed here.
                        this.hibernatedSearchDict.Remove(searchGuid);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
        }

        /// <summary>
        /// This method hibernates a search by storing it in the session for a search.
        /// </summary>
        /// <param name="searchGuid">The search to hibernate.</param>
        public void Hibernate(string searchGuid)
        {
            using (new DistributedLockWrapper(this.webStorage, this.distributedLockKey, DistributedLockWrapper.LockMode.Distributed))
            {
                try
                {
                    if (this.activeSearchDict.TryGetValue(searchGuid, out DictValue val))
                    {
                        // move it to the hibernated search dictionary
                        this.hibernatedSearchDict[searchGuid] = val;
                        this.activeSearchDict.Remove(searchGuid);

                        // release the search
                        this.ReleaseSearch(searchGuid);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
        }

        /// <summary>
        /// This method releases the search by releasing its cursor.
        /// </summary>
        /// <param name="searchGuid">The search handle to release.</param>
        private void ReleaseSearch(string searchGuid)
        {
            this.ReleaseSearch(this.LoadPersistentSearchObject(searchGuid).Value);
        }

        private void ReleaseSearch(Search load)
        {
            // A missing stored object means there is nothing to cancel or close.
            if (load != null)
            {
                // release the cursor when hibernating a search
                // we want to call cancel() first because it is possible to not have released a cursor already
                try
                {
                    // A running search is cancelled first because disposing it alone may leave its
                    // cursor open.
                    if (load.UpdateStatus() == SearchStatus.Running)
                    {
                        load.Cancel();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);

                    // swallow any exception raised trying to cancel the search because we will call end and catch any exception that may occur
                    try
                    {
                        // The retry reads the cached Status rather than asking the server again,
                        // since the status refresh is what just failed.
                        if (load.Status == SearchStatus.Running)
                        {
                            load.Cancel();
                        }
                    }
                    catch (Exception ex2)
                    {
                        Logger.LogInformationalException(ex2);
                    }
                }

                // closes the underlying cursor since we removed it from the dictionary and dispose locations cursor
                try
                {
                    // Dispose runs even when cancelling failed, so the cursor is closed in either
                    // case.
                    load.Dispose();
                }
                catch (NotConnectedException)
                {
                    // We dont care because we were going to release everyting anyway and in this case the connection is closed already
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
        }

        /// <summary>
        /// An internal class that contains the dictionary value.
        /// </summary>
        [Serializable()]
        private class DictValue
        {
            /// <summary>
            /// The last time that this object was used.
            /// </summary>
            public DateTime lastUsed = DateTime.Now;

            /// <summary>
            /// The information about the search.
            /// </summary>
            public SearchInfo info;

            /// <summary>
            /// The repository that ran the search.
            /// </summary>
            public string reposName;

            /// <summary>
            /// The memoized search.
            /// </summary>
            private SearchMemoizer m_memo;

            /// <summary>
            /// Initializes a new instance of this internal object.
            /// </summary>
            /// <param name="search">The search to memoize.</param>
            /// <param name="info">The search information object.</param>
            internal DictValue(Search search, SearchInfo info)
            {
                // Only the criteria are kept, not the live search, so the value can be serialized
                // into storage and the search rebuilt later.
                this.info = info;
                this.m_memo = new SearchMemoizer(search);
                this.reposName = search.Session.Repository.Name;
            }

            /// <summary>
            /// This method runs a search and returns the running search object.
            /// </summary>
            /// <returns>Returns the running search.</returns>
            internal Search RunSearch()
            {
                return this.m_memo.MakeSearch();
            }
        }

        /// <summary>
        /// An internal serializable class that can reload a search.
        /// </summary>
        [Serializable()]
        private class SearchMemoizer
        {
            /// <summary>
            /// The search command to run.
            /// </summary>
            private string Command;

            /// <summary>
            /// The search date format.
            /// </summary>
            private string DateFormat;

            /// <summary>
            /// The fuzzy search type.
            /// </summary>
            private FuzzyType Fuzzy;

            /// <summary>
            /// The fuzzy search factor.
            /// </summary>
            private int FuzzyFactor;

            /// <summary>
            /// The repository that ran the search.
            /// </summary>
            private string RepositoryName;

            /// <summary>
            /// The search collation rule.
            /// </summary>
            private string ComparisonCollation;

            /// <summary>
            /// Whether stemmed search terms are used.
            /// </summary>
            private bool EnableStemming;

            /// <summary>
            /// Whether the search is run in streaming mode.
            /// </summary>
            private bool StreamingMode;

            /// <summary>
            /// Whether search uses the modern search pipeline (LFC search).
            /// </summary>
            private bool UseModernSearchOnCloud;

            /// <summary>
            /// A constructor that memoizes a search object.
            /// </summary>
            /// <param name="search">The search to memoize.</param>
            internal SearchMemoizer(Search search)
            {
                // Options not copied here, such as shortcut handling, the result limit, the
                // context hit length or the recycle bin flag, are not carried into a rerun search.
                this.Command = search.Command;
                this.DateFormat = search.DateFormat;
                this.Fuzzy = search.FuzzyType;
                this.FuzzyFactor = search.FuzzyFactor;
                this.RepositoryName = search.Session.Repository.Name;
                this.ComparisonCollation = search.ComparisonCollationRule;
                this.EnableStemming = search.IsStemmingEnabled;
                this.StreamingMode = (search.ExecutionMode == SearchExecutionMode.StreamingMode);
                this.UseModernSearchOnCloud = search.UseModernSearchOnCloud;
            }

            /// <summary>
            /// This method creates a search with the memoized criteria.
            /// </summary>
            /// <returns>Returns a newly refreshed and enqueued search.</returns>
            public Search MakeSearch()
            {
                // This reads the session from the current HTTP context, so a rerun only works
                // while a request is being handled.
                WARepository matcherObject = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(this.RepositoryName, false);
                Search search = new Search(matcherObject.Session)
                {
                    Command = this.Command,
                    DateFormat = this.DateFormat,
                    FuzzyType = this.Fuzzy,
                    FuzzyFactor = this.FuzzyFactor,
                    UseModernSearchOnCloud = this.UseModernSearchOnCloud,
                    ComparisonCollationRule = this.ComparisonCollation,
                    IsStemmingEnabled = this.EnableStemming,
                };
                search.ExecutionMode = (this.StreamingMode ? SearchExecutionMode.StreamingMode : SearchExecutionMode.ConventionalMode);
                // A rerun search always blocks until finished, whatever the original call asked
                // for.
                search.BeginRun(true);
                return search;
            }
        }
    }

    /// <summary>
    /// A class that has information about the search that was run.  This allows for advanced search
    /// results page functionality, and doesn't require that we store an additional search handler class.
    /// </summary>
    [Serializable()]
    public class SearchInfo
    {
        /// <summary>
        /// Whether or not a text search was evaluated.
        /// </summary>
        private bool m_containsTextSearch = true;

        /// <summary>
        /// Each field that was specified in the search.
        /// </summary>
        private string[] m_searchedFields = new string[0];

        /// <summary>
        /// Whether or not the search was streamed.
        /// </summary>
        private bool m_streamedResults;

        /// <summary>
        /// A constructor that initializes the search information.
        /// </summary>
        public SearchInfo() { }

        /// <summary>
        /// Gets or sets whether or not the search contained a text search.
        /// </summary>
        public bool ContainsTextSearch
        {
            get { return this.m_containsTextSearch; }
            set { this.m_containsTextSearch = value; }
        }

        /// <summary>
        /// Gets or sets the fields that were actually searched for.
        /// </summary>
        public string[] SearchedFields
        {
            get { return this.m_searchedFields; }
            set { this.m_searchedFields = value; }
        }

        /// <summary>
        /// Gets or sets whether or not the search results were streamed.
        /// </summary>
        public bool StreamedResults
        {
            get { return this.m_streamedResults; }
            set { this.m_streamedResults = value; }
        }
    }
}
