using System;
using System.Collections.Generic;
using System.Text;

using LFSO91Lib;



namespace Obnevio.WebAccess.Common.Searches
{
    /// <summary>
    /// Provides a cache for <see cref="LFSearch" /> objects.
    /// <para>
    /// When an LFSearch is added to the cache, it can potentially be hibernated at a later time,
    /// in which case the memory associated with the LFSearch object is freed, but it can still be
    /// retrieved by calling GetSearch.
    /// </para>
    /// <para>
    /// This feature is necessary because WAS, at this time, does not allow creating many concurrent
    /// multi-threaded search objects to a repository, and this cache prevents too many concurrent
    /// searches by hibernating objects.
    /// </para>
    /// </summary>
    public class SearchCache
    {
        /// <summary>
        /// At most this many searches per repository stay active; BeginSearch and RefineSearch park
        /// the least recently used one once the count reaches it.
        /// </summary>
        private const int MaxSearchAllowed = 2;
        /// <summary>
        /// A key lives in at most one of these two maps; moving a search between them always
        /// removes it from the other.
        /// </summary>
        private Dictionary<string, DictValue> m_activeSearchDict = new Dictionary<string, DictValue>();
        private Dictionary<string, DictValue> m_hibernatedSearchDict = new Dictionary<string, DictValue>();

        public SearchCache()
        {
        }

        /// <summary>
        /// The finalizer disposes every active search, so searches left in the cache are released
        /// even when DisposeAll is never called.
        /// </summary>
        ~SearchCache()
        {
            this.DisposeAll();
        }

        /// <summary>
        /// The session argument is not read; the cache always comes from the current
        /// WebAccessSession.
        /// </summary>
        public static SearchCache GetCache(System.Web.SessionState.HttpSessionState session)
        {
            Util.WebAccessSession webaccessSession = Util.WebAccessSession.GetSessionObject();
            return webaccessSession.SearchCache;
        }

        /// <summary>
        /// Determines whether the specified search is contained by this cache.
        /// </summary>
        /// <param name="uuid">The unique user ID for the search</param>
        /// <returns>true if and only if the specified search is contained by this cache</returns>
        public bool HasSearch(string uuid)
        {
            // Only active searches count, so this returns false for a hibernated handle even
            // though GetSearch could still revive it.
            lock (this)
            {
                if (uuid == null)
                {
                    return false;
                }

                return this.m_activeSearchDict.ContainsKey(uuid);
            }
        }

        /// <summary>
        /// Gets the search corresponding to the specified unique user ID.
        /// <para>The search will be activated if it has been hibernated.</para>
        /// </summary>
        /// <param name="uuid">The unique user ID for the search</param>
        /// <returns>the corresponding <see cref="LFSearch" /> object</returns>
        /// <exception cref="ArgumentException">thrown when the unique user ID is not found</exception>
        public LFSearch GetSearch(string uuid)
        {
            lock (this)
            {
                DictValue v = null;

                if (this.m_activeSearchDict.TryGetValue(uuid, out v))
                {
                    v.lastUsed = DateTime.Now;
                    return v.Search;
                }
                else if (this.m_hibernatedSearchDict.TryGetValue(uuid, out v))
                {
                    // Room is made in the same repository before the revived search joins the
                    // active map, which keeps the per-repository count from growing.
                    this.HibernateOldest(v.reposName);
                    // The search is rebuilt lazily by the Search getter on the next line that
                    // reads it, not here.
                    this.m_activeSearchDict[uuid] = v;
                    this.m_hibernatedSearchDict.Remove(uuid);
                    v.lastUsed = DateTime.Now;
                    return v.Search;
                }
                else
                {
                    throw new System.ArgumentException(Resources.StringTable.GetString("SEARCH_WAS_NOT_FOUND"));
                }
            }
        }

        /// <summary>
        /// Returns null when lastChanged is later than the search's last use, so a caller can tell
        /// that its results are stale; the timestamp is then left unchanged.
        /// </summary>
        public LFSearch GetSearch(string uuid, DateTime lastChanged)
        {
            lock (this)
            {
                DictValue v = null;
                if (this.m_activeSearchDict.TryGetValue(uuid, out v))
                {
                    if (lastChanged > v.lastUsed)
                    {
                        return null;
                    }
                    else
                    {
                        v.lastUsed = DateTime.Now;
                        return v.Search;
                    }
                }
                else if (this.m_hibernatedSearchDict.TryGetValue(uuid, out v))
                {
                    this.HibernateOldest(v.reposName);
                    this.m_activeSearchDict[uuid] = v;
                    this.m_hibernatedSearchDict.Remove(uuid);
                    // A revived search is still compared with its old lastUsed, so a stale
                    // hibernated search is made active but null is returned.
                    if (lastChanged > v.lastUsed)
                    {
                        return null;
                    }
                    else
                    {
                        v.lastUsed = DateTime.Now;
                        return v.Search;
                    }
                }
                else
                {
                    throw new System.ArgumentException(Resources.StringTable.GetString("SEARCH_WAS_NOT_FOUND"));
                }
            }
        }

        /// <summary>
        /// Hibernate the least-recently-used search from the specified repository.
        /// </summary>
        /// <param name="reposName">The name of the repository to which to hibernate the oldest search</param>
        private void HibernateOldest(string reposName)
        {
            // Picks the entry with the earliest lastUsed among active searches of this repository;
            // nothing happens when the repository has none.
            string uuid = null;
            DictValue val = null;

            foreach (KeyValuePair<string, DictValue> p in this.m_activeSearchDict)
            {
                if (reposName == p.Value.reposName)
                {
                    if (val == null || p.Value.lastUsed < val.lastUsed)
                    {
                        uuid = p.Key;
                        val = p.Value;
                    }
                }
            }

            if (uuid != null)
            {
                // ReleaseSearch disposes the live object; the DictValue keeps its memoizer so the
                // search can be rebuilt later.
                val.ReleaseSearch();
                this.m_activeSearchDict.Remove(uuid);
                this.m_hibernatedSearchDict[uuid] = val;
            }

        }

        /// <summary>
        /// Gets the <see cref="SearchInfo" /> object with the specified unique user ID.
        /// </summary>
        /// <param name="uuid">The unique user ID of the search to retrieve</param>
        /// <returns>the corresponding <see cref="SearchInfo" /> object</returns>
        public SearchInfo GetSearchInfo(string uuid)
        {
            lock (this)
            {
                DictValue ret = null;

                if (this.m_activeSearchDict.TryGetValue(uuid, out ret))
                {
                    return ret.info;
                }
                else
                {
                    // The indexer throws KeyNotFoundException when the handle is in neither map.
                    return this.m_hibernatedSearchDict[uuid].info;
                }
            }
        }

        /// <summary>
        /// Gets the count for searches of the specified repository stored in this cache.
        /// </summary>
        /// <param name="reposName">The name of the repository to check for its search count</param>
        /// <returns>the search count</returns>
        private int ActiveSearchCount(string reposName)
        {
            // The lock is re-entrant, so callers that already hold it can call this.
            lock (this)
            {
                int count = 0;

                foreach (DictValue v in this.m_activeSearchDict.Values)
                {
                    if (v.reposName == reposName)
                    {
                        count++;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// Adds the specified <see cref="LFSearch" /> object to this cache.
        /// </summary>
        /// <param name="s">The <see cref="LFSearch" /> object to add</param>
        /// <param name="waitUntilFinished">True if BeguhSearch should wait until the search is finished</param>
        /// <param name="info">The <see cref="SearchInfo" /> object to associate with the search</param>
        /// <returns>the unique user ID</returns>
        public string BeginSearch(LFSearch s, bool waitUntilFinished, SearchInfo info)
        {
            // The handle is a new GUID string, so each call adds a fresh key and Add cannot
            // collide.
            string uuid = Guid.NewGuid().ToString();


            lock (this)
            {
                string reposName = s.Database.Name;
                if (this.ActiveSearchCount(reposName) >= MaxSearchAllowed)
                {
                    this.HibernateOldest(reposName);
                }

                this.m_activeSearchDict.Add(uuid, new DictValue(s, info));
            }

            // The search starts outside the lock, so a long wait here does not block other
            // requests on this cache.
            s.BeginSearch(waitUntilFinished);

            return uuid;
        }

        public void RefineSearch(string handle, LFSearch s, bool waitUntilFinished)
        {
            // A null, empty or unknown handle is silently ignored and no search is started.
            if (!String.IsNullOrEmpty(handle))
            {
                if (this.m_activeSearchDict.ContainsKey(handle))
                {
                    DictValue v = this.m_activeSearchDict[handle];
                    lock (this)
                    {
                        string reposName = s.Database.Name;
                        if (this.ActiveSearchCount(reposName) >= MaxSearchAllowed)
                        {
                            this.HibernateOldest(reposName);
                        }

                        // The refined search replaces the old entry under the same handle and
                        // keeps its SearchInfo.
                        this.m_activeSearchDict[handle] = new DictValue(s, v.info);
                        this.m_hibernatedSearchDict.Remove(handle);
                    }

                    s.BeginSearch(waitUntilFinished);

                    // The old search is released once the refined search, which runs within its
                    // results, has begun, unless hibernating already released it.
                    try
                    {
                        if (v.search != null)
                            v.ReleaseSearch();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Disposes all the searches in this cache.
        /// </summary>
        public void DisposeAll()
        {
            lock (this)
            {
                // Hibernated entries hold no live search, so only the active ones need disposing
                // before both maps are cleared.
                foreach (DictValue v in this.m_activeSearchDict.Values)
                {
                    try
                    {
                        // Errors while disposing one search are swallowed so the remaining ones
                        // are still disposed.
                        if (v.search != null)
                            v.search.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }

                this.m_activeSearchDict.Clear();
                this.m_hibernatedSearchDict.Clear();
            }
        }

        /// <summary>
        /// Removes and disposes the search corresponding to the specified unique user ID.
        /// </summary>
        /// <param name="uuid">The unique user ID of the search to remove and dispose</param>
        public void Dispose(string uuid)
        {
            lock (this)
            {
                try
                {
                    DictValue v = null;
                    if (this.m_activeSearchDict.TryGetValue(uuid, out v))
                    {
                        v.ReleaseSearch();
                        this.m_activeSearchDict.Remove(uuid);
                    }
                    else if (this.m_hibernatedSearchDict.TryGetValue(uuid, out v))
                    {
                        // A hibernated entry has no live search, so removing it is enough.
                        this.m_hibernatedSearchDict.Remove(uuid);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Hibernates the specified search.
        /// </summary>
        /// <param name="uuid">The unique user ID of the search to hibernate</param>
        public void Hibernate(string uuid)
        {
            lock (this)
            {
                try
                {
                    DictValue v = null;
                    if (this.m_activeSearchDict.TryGetValue(uuid, out v))
                    {
                        // Exceptions are swallowed; if ReleaseSearch throws, the entry stays in
                        // the active map.
                        v.ReleaseSearch();
                        this.m_activeSearchDict.Remove(uuid);
                        this.m_hibernatedSearchDict[uuid] = v;
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Holds one cached search with its info, repository and last-use time; the search field is
        /// null while hibernated.
        /// </summary>
        private class DictValue
        {
            public LFSearch search;
            public SearchInfo info;
            public DateTime lastUsed = DateTime.Now;
            public string reposName;
            private SearchMemoizer m_memo;

            internal DictValue(LFSearch search, SearchInfo info)
            {
                this.search = search;
                this.info = info;
                this.m_memo = new SearchMemoizer(search);
                this.reposName = search.Database.Name;
            }

            public void ReleaseSearch()
            {
                try
                {
                    // A running search is cancelled before disposal; if the status refresh fails,
                    // the last known status is used instead.
                    if (this.search.UpdateSearchStatus() == Search_Status.LFSO_SEARCH_STATUS_RUNNING)
                    {
                        this.search.Cancel();
                    }
                }
                catch (Exception)
                {
                    if (this.search.SearchStatus == Search_Status.LFSO_SEARCH_STATUS_RUNNING)
                    {
                        this.search.Cancel();
                    }
                }

                this.search.Dispose();
                this.search = null;
            }

            public LFSearch Search
            {
                get
                {
                    if (this.search == null)
                    {
                        // Rebuilding runs the search again and waits for it, so the first read
                        // after hibernation can be slow.
                        this.search = this.m_memo.MakeSearch();
                    }

                    return this.search;
                }
            }
        }

        /// <summary>
        /// Keeps the settings needed to recreate a search after its object has been released.
        /// </summary>
        private class SearchMemoizer
        {
            private string Command;
            private string DateFormat;
            private Fuzzy_Type Fuzzy;
            private int FuzzyLetterNum;
            private int FuzzyPercent;
            private string RepositoryName;
            private string ComparisonCollation;
            private bool EnableStemming;

            internal SearchMemoizer(LFSearch search)
            {
                this.Command = search.Command;
                this.DateFormat = search.DateFormat;
                this.Fuzzy = search.Fuzzy;
                this.FuzzyLetterNum = search.FuzzyLetterNum;
                this.FuzzyPercent = search.FuzzyPercent;
                this.RepositoryName = search.Database.Name;
                this.ComparisonCollation = search.ComparisonCollation;
                this.EnableStemming = search.EnableStemming;
            }

            public LFSearch MakeSearch()
            {
                // Needs a current HttpContext session, so a hibernated search can only be rebuilt
                // during a request.
                LFSearch s = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(this.RepositoryName).Database.CreateSearch();
                s.Command = this.Command;
                s.DateFormat = this.DateFormat;
                s.Fuzzy = this.Fuzzy;
                s.FuzzyLetterNum = this.FuzzyLetterNum;
                s.FuzzyPercent = this.FuzzyPercent;
                s.ComparisonCollation = this.ComparisonCollation;
                s.EnableStemming = this.EnableStemming;
                // Runs synchronously so the rebuilt search has results before it is returned.
                s.BeginSearch(true);
                return s;
            }
        }
    }

    /// <summary>
    /// Represents information about a search.
    /// </summary>
    public class SearchInfo
    {
        /// <summary>
        /// Arrays start empty rather than null, so readers can loop over them without checks.
        /// </summary>
        private bool m_containsTextSearch = true;
        private string[] m_searchedFields = new string[0];
        private string[] m_extraSearchedFields = new string[0];

        public SearchInfo()
        {
        }

        /// <summary>
        /// Gets or sets whether this search containts a text search.
        /// </summary>
        public bool ContainsTextSearch
        {
            get
            {
                return this.m_containsTextSearch;
            }

            set
            {
                this.m_containsTextSearch = value;
            }
        }

        /// <summary>
        /// Gets or sets the fields that are searched in this search.
        /// </summary>
        public string[] SearchedFields
        {
            get
            {
                return this.m_searchedFields;
            }

            set
            {
                this.m_searchedFields = value;
            }
        }

        /// <summary>
        /// Gets or sets the extra searches that are searched in this search.
        /// </summary>
        public string[] ExtraSearchedFields
        {
            get
            {
                return this.m_extraSearchedFields;
            }

            set
            {
                this.m_extraSearchedFields = value;
            }
        }
    }
}
