using Obnevio.RepositoryAccess;
using System;
using System.Collections.Concurrent;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// Cache the Version History of a document. This cache contains two levels. The top level 
    /// contains EntryId keys. Each entryId maps to a DocumentVersionHistoryCache, which is the second level.
    /// 
    /// DocumentVersionHistoryCache contains an ETaq, which is the version/edit state of a document. This state
    /// will change when a document edit occurs, and we can use this to invalidate the older cached DocumentVersionHistoryCache.
    /// </summary>
    public class VersionHistoryCache
    {
        /// <summary>
        /// Keyed by document id; each entry holds one loaded history plus the ETag it was loaded
        /// under.
        /// </summary>
        ConcurrentDictionary<int, DocumentVersionHistoryCache> m_versionCache = new ConcurrentDictionary<int, DocumentVersionHistoryCache>();

        public void ClearDocumentCache(int docId)
        {
            DocumentVersionHistoryCache dontcare;
            m_versionCache.TryRemove(docId, out dontcare);
        }

        /// <summary>
        /// Reloads when no entry exists, the ETag differs, or force is set; otherwise keeps the
        /// cached history.
        /// </summary>
        private void CacheVersionHistory(DocumentInfo doc, bool force = false)
        {
            DocumentVersionHistoryCache cache;
            if (!force && m_versionCache.TryGetValue(doc.Id, out cache))
            {
                if (cache.Etag == doc.ETag)
                {
                    return; // still valid
                }
            }

            VersionHistory history = doc.GetVersionHistory();
            // Replaces the whole entry, so the ETag and load time always match the history stored
            // with them.
            m_versionCache[doc.Id] = new DocumentVersionHistoryCache(history, doc.ETag);
        }

        /// <summary>
        /// Get a document version
        /// </summary>
        public DocumentVersion GetVersion(DocumentInfo doc, int versionNum)
        {
            this.CacheVersionHistory(doc);

            // Indexer lookup throws KeyNotFoundException if another thread cleared or trimmed the
            // entry after caching.
            return m_versionCache[doc.Id].GetVersion(versionNum);
        }

        /// <summary>
        /// Sometimes the Document statistics are not present. We believe this is a test environment bug, but to be safe we add a fallback, and clear
        /// the cache if something fails the first time.
        /// </summary>
        public DocumentStatistics GetVersionStatistics(DocumentInfo doc, int versionNum)
        {
            this.CacheVersionHistory(doc);
            var stats = m_versionCache[doc.Id].GetStatistics(versionNum);

            if (stats != null)
            {
                return stats;
            }

            // try again with a forced cache value (maybe it was empty?)
            this.CacheVersionHistory(doc, force: true);
            stats = m_versionCache[doc.Id].GetStatistics(versionNum);

            return stats;
        }

        /// <summary>
        /// Consider the lifetime in age
        /// </summary>
        /// <param name="maxAge"></param>
        public void TrimCache(TimeSpan maxAge)
        {
            // Snapshot lets removal run while other threads add or replace entries.
            foreach (var kvp in m_versionCache.ToArray()) // tolerate concurrent modification
            {
                // Ages use local time; an entry exactly maxAge old is kept.
                if (DateTime.Now.Subtract(kvp.Value.DateLoaded) > maxAge)
                {
                    DocumentVersionHistoryCache dontcare;
                    m_versionCache.TryRemove(kvp.Key, out dontcare);
                }
            }
        }
    }
}
