using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Rendered document images of the session (by key), each with its last use; TrimCache drops
    /// the ones unused for longer than an age.
    /// </summary>
    public class WAImageCache
    {
        private readonly ConcurrentDictionary<string, Tuple<byte[], DateTime>> m_images = new ConcurrentDictionary<string, Tuple<byte[], DateTime>>();

        public void TrimCache(TimeSpan maxAge)
        {
            DateTime oldest = DateTime.UtcNow - maxAge;
            foreach (string key in m_images.Where(i => i.Value.Item2 < oldest).Select(i => i.Key).ToList())
            {
                Tuple<byte[], DateTime> unused;
                m_images.TryRemove(key, out unused);
            }
        }
    }
}
