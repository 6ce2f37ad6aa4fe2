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

        private readonly ConcurrentDictionary<string, Util.DocumentPageCache> m_pages = new ConcurrentDictionary<string, Util.DocumentPageCache>();
        private readonly ConcurrentDictionary<int, string> m_etags = new ConcurrentDictionary<int, string>();

        /// <summary>The pages of a document (version 0: current), read once and kept until the document changes.</summary>
        public Util.DocumentPageCache GetPages(WARepository repo, int docId, int version, Util.OpenOption option)
        {
            m_lastUsed[docId] = DateTime.UtcNow;
            string key = docId + "/" + version;
            if (option == Util.OpenOption.DiscardCached)
            {
                Util.DocumentPageCache discarded;
                m_pages.TryRemove(key, out discarded);
            }
            return m_pages.GetOrAdd(key, unused => new Util.DocumentPageCache(repo, docId, version));
        }

        public Util.DocumentPageCache GetPages(WARepository repo, int docId, Util.OpenOption option)
        {
            return GetPages(repo, docId, 0, option);
        }

        /// <summary>Forgets the pages read of a document when its ETag is not the one they were read at.</summary>
        public void CheckExpiration(int docId, WARepository repo, string etag)
        {
            string seen;
            if (m_etags.TryGetValue(docId, out seen) && seen != etag)
            {
                foreach (string key in m_pages.Keys.Where(k => k.StartsWith(docId + "/")).ToList())
                {
                    Util.DocumentPageCache removed;
                    m_pages.TryRemove(key, out removed);
                }
            }
            m_etags[docId] = etag;
        }

        /// <summary>Forgets the pages read so far, so the next read sees the documents' pages as they are now.</summary>
        public void ClosePages()
        {
            m_pages.Clear();
            m_etags.Clear();
            m_lastUsed.Clear();
        }
    }
}
