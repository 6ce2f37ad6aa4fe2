using System;
using System.Linq;

namespace Obnevio.WebAccess.Common.Imaging
{
    /// <summary>
    /// The bitmap cache of one repository connection, with an optional second level shared by
    /// the web servers (SecondaryCache).
    /// </summary>
    public partial class BitmapCache
    {
        private readonly WARepository m_repo;

        public BitmapCache(WARepository repo)
            : this()
        {
            m_repo = repo;
        }

        internal ISecondaryCache SecondaryCache { get; set; }

        /// <summary>Drops the cached bitmaps not used for longer than an age.</summary>
        public void TrimCache(TimeSpan maxAge)
        {
            DateTime oldest = DateTime.Now - maxAge;
            foreach (CacheKey key in m_dict.Where(e => e.Value.LastAccess < oldest).Select(e => e.Key).ToList())
            {
                CacheEntry entry;
                if (m_dict.TryRemove(key, out entry))
                {
                    entry.Dispose();
                }
            }
        }
    }
}
