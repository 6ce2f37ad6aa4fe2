using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The pages of documents opened in the session (by document id), each with its last use;
    /// TrimCache drops the ones unused for longer than an age.
    /// </summary>
    public class PageCache
    {
        private readonly WARepository m_repo;
        private readonly ConcurrentDictionary<int, DateTime> m_lastUsed = new ConcurrentDictionary<int, DateTime>();

        public PageCache(WARepository repo)
        {
            m_repo = repo;
        }

        public void TrimCache(TimeSpan maxAge)
        {
            DateTime oldest = DateTime.UtcNow - maxAge;
            foreach (int docId in m_lastUsed.Where(p => p.Value < oldest).Select(p => p.Key).ToList())
            {
                DateTime unused;
                m_lastUsed.TryRemove(docId, out unused);
            }
        }

        /// <summary>
        /// Forgets the pages of the document, or of every document when the entry is a folder (after
        /// a change to its security, what may be shown of them may have changed).
        /// </summary>
        public void ClearPagesUnderEntry(Obnevio.RepositoryAccess.EntryInfo entry, WARepository repo)
        {
            if (entry.EntryType == Obnevio.RepositoryAccess.EntryType.Document)
            {
                DateTime unused;
                m_lastUsed.TryRemove(entry.Id, out unused);
            }
            else
            {
                m_lastUsed.Clear();
            }
        }
    }
}
