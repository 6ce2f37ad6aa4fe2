/*
 * Declares a second-level cache for bitmap cache entries. GetOrAdd takes a repository, a key, and
 * an async factory that builds an entry from that key. Remove reports its result as a bool.
 */
using System;
using System.Threading.Tasks;
using static Obnevio.WebAccess.Common.Imaging.BitmapCache;

namespace Obnevio.WebAccess.Common.Imaging
{
    interface ISecondaryCache
    {
        Task<CacheEntry> GetOrAdd(WARepository repo, CacheKey key, Func<CacheKey, Task<CacheEntry>> factory);

        bool Remove(CacheKey key);
    }
}
