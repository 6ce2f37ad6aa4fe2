using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Web.Util;

namespace Obnevio.WebAccess.Common.Imaging
{
    // A singleton that manages all the image caches
    // The cache manager is passed down through DocviewImage in WebAccessSession

    // The cache manager properly handles concurrent thread image cleanup. Only one thread
    // can cleanup at a time. All other threads will exit gracefully if they notice a cleanup thread.

    internal class CacheManager
    {
        private const int CleanPeriod = 15000; // cleanup period in ms

        private Timer m_timer;
        private long m_maxDiskSpace;

        public long MaxDiskSpace
        {
            get { return m_maxDiskSpace; }
            set
            {
                // 0 is allowed and means there is no total size limit; see RunCleanup.
                if (value < 0)
                {
                    throw new ArgumentException("MaxDiskSpace >= 0");
                }

                m_maxDiskSpace = value;
            }
        }

        public TimeSpan CacheExpiration { get; set; }
        public int UserLimit { get; set; }

        /// <summary>
        /// A collection of weak references to user cache dictionaries. Do not use this to
        /// call methods on cache dictionaries since using this won't protect their
        /// disposal.
        /// </summary>
        private List<CacheItem> m_caches = new List<CacheItem>();
        private object _lock = new object();
        private object m_cleanupLock = new object();

        class CacheItem
        {
            private readonly WeakReference m_cache;

            internal IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry> Cache
            {
                get { return m_cache.Target as IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>; }
            }

            /// <summary>
            /// The target is checked as well as IsAlive because the object can be collected between
            /// the two reads. Callers still null-check Cache after copying it.
            /// </summary>
            public bool IsAlive { get { return m_cache.IsAlive && m_cache.Target != null; } }

            public CacheItem(ConcurrentDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry> cache)
            {
                m_cache = new WeakReference(cache);
            }
        }

        public CacheManager()
        {
            // The first cleanup runs one period after construction, then repeats every CleanPeriod
            // milliseconds.
            m_timer = new System.Threading.Timer(RunCleanup, null, CleanPeriod, CleanPeriod);
        }

        public CacheManager(ImageCacheSettings settings)
            : this()
        {
            MaxDiskSpace = settings.MaxCacheSize;
            UserLimit = settings.UserCacheLimit;
            CacheExpiration = settings.ImageExpiration;
        }

        public void RegisterCache(ConcurrentDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry> cache)
        {
            lock(_lock)
            {
                m_caches.Add(new CacheItem(cache));
            }
        }

        // Condition checking is done before the cleanup proceeds without acquiring the lock
        // so it is possible that we will end up trying to cleanup over and over at a high rate
        // with the check each time determining that there should be no cleanup. Since there
        // is no guarantee cleanup won't be over and over anyway, the action of repeatedly cleaning 
        // at a high rate should be "self-adjusting". We potentially save many code paths.
        // Usual suspects for abort conditions: recent access date of cache item,
        // remaining disk space.
        private void RunCleanup(object unused)
        {
            // A tick that finds another cleanup still running returns at once instead of waiting,
            // so timer callbacks never queue up behind a slow pass.
            if (!Monitor.TryEnter(m_cleanupLock))
            {
                return;
            }

            try
            {
                List<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>> caches;

                // Only the registration list is guarded here. The dictionaries are copied out as
                // strong references, so they stay alive for the rest of this pass even if their
                // owners drop them.
                lock (_lock)
                {
                    // Remove items that have been garbage-collected
                    m_caches = m_caches.Where(weakRef => weakRef.IsAlive).ToList();
                    // With no live caches left there is nothing to clean. The finally block still
                    // releases the cleanup lock.
                    if (m_caches.Count==0)
                    {
                        return;
                    }

                    // Copy valid references
                    caches =  m_caches
                        .Select(weakRef => weakRef.Cache)
                        .Where(dict=>dict!=null).ToList();
                }

                // Remove expired entries
                var expiredEntries = GetExpiredEntries(caches);
                foreach (var entry in expiredEntries)
                {
                    // Remove fails when a request or an earlier step already removed the key. Only
                    // the caller that removed it disposes the entry, so an entry is never disposed
                    // twice.
                    if (entry.First.Remove(entry.Second.Key))
                    {
                        entry.Second.Dispose();
                    }
                }

                // If MaxDiskSpace is 0 only enforce UserLimit
                if (m_maxDiskSpace == 0)
                {
                    var userLimitEntries = GetOverUserLimit(caches);
                    foreach (var entry in userLimitEntries)
                    {
                        if (entry.First.Remove(entry.Second.Key))
                        {
                            entry.Second.Dispose();
                        }
                    }
                }
                else
                {
                    // Check total disk utilization
                    var diskUtilization = caches.Aggregate(0L, (sum, entry) => sum + entry.Aggregate(0L, (s, e) => s + e.Value.FileSize));

                    // Usage exactly equal to the limit still falls through. The amount to delete
                    // is then 0, and the loop exits at once.
                    if (diskUtilization < m_maxDiskSpace)
                    {
                        return;
                    }

                    // minimum amount that we have to delete before disk space will be in compliance
                    var totalSpaceNeeded = diskUtilization - m_maxDiskSpace;

                    var sorted = PrioritizeForDeletion(caches);
                    foreach (var entry in sorted)
                    {
                        if (totalSpaceNeeded > 0)
                        {
                            if (entry.First.Remove(entry.Second.Key))
                            {
                                // Only entries this thread actually removed count toward the freed
                                // space.
                                totalSpaceNeeded -= entry.Second.FileSize;
                                entry.Second.Dispose();
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }   

            }
            catch (Exception)
            {
            }
            finally
            {
                Monitor.Exit(m_cleanupLock);
            }
        }

        /// <summary>
        /// Collects all the entries in caches that have not been accessed since the value in
        /// CacheExpiration.
        /// </summary>
        /// <param name="caches"></param>
        /// <returns>A sequence of kvp of form <cache , entry></returns>
        private IEnumerable<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>> GetExpiredEntries(List<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>> caches)
        {
            // Entries whose last access is older than now minus CacheExpiration are expired. For
            // example, with a 30-minute expiration at 12:00, anything last used before 11:30 is
            // expired.
            var ageCutoff = DateTime.Now - this.CacheExpiration;
            foreach (var cache in caches)
            {
                // Removing during this lazy iteration relies on the dictionary tolerating changes
                // while it is being enumerated.
                foreach (var entry in cache.Values.Where(e => e.LastAccess < ageCutoff))
                {
                    yield return new Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>(cache, entry);
                }
            }
        }

        /// <summary>
        /// Finds cacheEntries (value is ignored) in user caches (key is ignored). This gives a sorted list of cache items to be deleted
        /// first start with the first item of the first cache of the sequence until we have opened up enough space then stop.
        /// Items beyond each user's limit come first, then the items within the user limits.
        /// </summary>
        /// <param name="caches"></param>
        /// <returns></returns>
        private IEnumerable<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>> PrioritizeForDeletion(List<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>> caches)
        {
            // Prioritize non-user limit items that need to be evicted
            var evictionRules = new List<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>>();
            var userLimitRules = new List<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>>();
            foreach (var cache in caches)
            {
                var userLimitList = new List<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>>();
                var evictList = new List<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>>();
                foreach (var cacheEntry in cache.Values.OrderByDescending(cacheEntry => cacheEntry.LastAccess))
                {
                    // Entries go through newest first, so each user's UserLimit most recent images
                    // are held back and the rest become eviction candidates. For example, with
                    // UserLimit 3 and 5 entries, the 2 oldest are candidates.
                    var list = userLimitList.Count < UserLimit ? userLimitList : evictList;
                    list.Add(new Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>(cache, cacheEntry));
                }

                evictionRules.AddRange(evictList);
                userLimitRules.AddRange(userLimitList);
            }

            // Across all users, candidates over the limit go oldest first, and only then do images
            // within the limits get deleted, also oldest first.
            evictionRules = evictionRules.OrderBy(p => p.Second.LastAccess).ToList();
            userLimitRules = userLimitRules.OrderBy(p => p.Second.LastAccess).ToList();
            return evictionRules.Concat(userLimitRules);
        }

        /// <summary>
        /// Removes images beyond the user limit. This is used if maxDiskSpace == 0.
        /// </summary>
        private IEnumerable<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>> GetOverUserLimit(List<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>> caches)
        {
            IEnumerable<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>> entries = new List<Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>>();
            foreach (var cache in caches)
            {
                // Each user's newest UserLimit entries are skipped; a UserLimit of 0 returns every
                // entry. Evaluation is deferred until the caller enumerates.
                entries = entries.Concat(
                    cache.Values
                    .OrderByDescending(cacheEntry => cacheEntry.LastAccess)
                    .Skip(this.UserLimit).Select(entry => new Pair<IDictionary<BitmapCache.CacheKey, BitmapCache.CacheEntry>, BitmapCache.CacheEntry>(cache, entry))
                    );
            }

            return entries;
        }
    }
}
