/*
 * Caches one StreamingFile per repository, document, version, page and annotation, so repeated
 * requests can reuse a temp copy whose source has not changed. GetStreamingFile validates a cached
 * copy with IsStreamingCached, which compares session, repository, entry id, change time or
 * version, and file existence against freshly read repository data. When the check fails, it
 * builds a new copy and races other callers to add and initialize it. A second cache hands out one
 * lock object per key to each new StreamingFile. Streaming files are cached with a lifetime of 300
 * and lock objects with 60, and Dispose releases only the streaming-file cache.
 */
using Obnevio.RepositoryAccess;
using System;

namespace Obnevio.WebAccess.Common.Streaming
{
    internal class StreamingFileManager : IDisposable
    {
        /// <summary>
        /// Keys compare the repository name case-insensitively and the other four fields exactly;
        /// GetHashCode lowercases the name so keys that differ only in case hash alike.
        /// </summary>
        private class StreamingFileKey
        {
            private string m_repo;
            private int m_docId;
            private int m_version;
            private long m_pageId;
            private int m_annotId;

            public StreamingFileKey(string repo, int docId, int version, long pageId, int annotId)
            {
                this.m_repo = repo;
                this.m_docId = docId;
                this.m_version = version;
                this.m_pageId = pageId;
                this.m_annotId = annotId;
            }

            public override bool Equals(object obj)
            {
                StreamingFileKey key = obj as StreamingFileKey;
                return key != null &&
                       m_repo.Equals(key.m_repo, StringComparison.OrdinalIgnoreCase) &&
                       m_docId == key.m_docId &&
                       m_version == key.m_version &&
                       m_pageId == key.m_pageId &&
                       m_annotId == key.m_annotId;
            }

            public override int GetHashCode()
            {
                // E.g. repository "Main", document 12, version 0 and no annotation hash the string
                // "main_12_0_0_0".
                return String.Format("{0}_{1}_{2}_{3}_{4}", m_repo.ToLower(), m_docId, m_version, m_pageId, m_annotId).GetHashCode();
            }
        }

        private DisposableExpiringCache<StreamingFileKey, StreamingFile> m_streamingFiles;
        private ExpiringCache<StreamingFileKey, object> m_streamLockObjectCache;

        public StreamingFileManager()
        {
            m_streamingFiles = new DisposableExpiringCache<StreamingFileKey, StreamingFile>(300);
            m_streamLockObjectCache = new ExpiringCache<StreamingFileKey, object>(60);
        }

        public bool IsStreamingCached(WARepository repo, int docId, int version, long pageId, int annotId, bool checkInitialized)
        {
            StreamingFile streamingFile = null;
            StreamingFileKey key = GetKey(repo, docId, version, pageId, annotId);
            if (m_streamingFiles.TryGetValue(key, out streamingFile))
            {
                // With checkInitialized false, a file still being copied counts as cached, and the
                // FilePath reads below then wait for its copy to finish.
                if (!checkInitialized || streamingFile.Initialized)
                {
                    if (!streamingFile.Disposed &&
                        string.Equals(streamingFile.ASPSessionId, repo.ASPSessionID, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(streamingFile.Repository, repo.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        // Only a page id and an annotation id both above zero select an
                        // attachment; otherwise the key refers to a document.
                        if (pageId > 0 && annotId > 0)
                        {
                            // The annotation is read again, so an attachment changed since the
                            // copy was made no longer matches.
                            AttachmentAnnotation attachmentAnnClone = (AttachmentAnnotation)Annotation.GetInfo(docId, pageId, annotId, repo.Session);
                            return streamingFile.Id == attachmentAnnClone.EntryId &&
                                    streamingFile.LastChanged == attachmentAnnClone.LastModified &&
                                    System.IO.File.Exists(streamingFile.FilePath);
                        }
                        else
                        {
                            EntryInfo docClone = repo.OpenEntries.GetEntry(docId, Util.OpenOption.UseCached, Util.ShortcutOption.FollowShortcut);
                            if (streamingFile.Id == docClone.Id)
                            {
                                // A copy of a requested positive version stays valid while that
                                // version matches; otherwise the document's current change time
                                // must still match, e.g. version 0 and a document modified since
                                // the copy give false.
                                if ((version > 0 && version == streamingFile.Version) || streamingFile.LastChanged == docClone.LastModifiedTime)
                                {
                                    return System.IO.File.Exists(streamingFile.FilePath);
                                }
                            }
                            return false;
                        }
                    }
                }
            }
            return false;
        }

        public StreamingFile GetStreamingFile(WARepository repo, int docId, int version, long pageId, int annotId)
        {
            StreamingFile streamingFile = null;
            StreamingFileKey key = this.GetKey(repo, docId, version, pageId, annotId);
            // A cached file that fails the check is replaced below; the second lookup also covers
            // an entry that expires between the two calls.
            if (!this.IsStreamingCached(repo, docId, version, pageId, annotId, false) ||
                !m_streamingFiles.TryGetValue(key, out streamingFile))
            {
                StreamingFile newStreamingFile;
                // Uses the same attachment rule as IsStreamingCached, so the new copy matches what
                // the check will later reload.
                if (pageId > 0 && annotId > 0)
                {
                    AttachmentAnnotation attachmentAnnClone = (AttachmentAnnotation)Annotation.GetInfo(docId, pageId, annotId, repo.Session);
                    newStreamingFile = new StreamingFile(repo, attachmentAnnClone, GetObnevioReadStreamLockObject(repo, docId, version, pageId, annotId));
                }
                else
                {
                    DocumentInfo docClone = (DocumentInfo)repo.OpenEntries.GetEntry(docId, Util.OpenOption.UseCached, Util.ShortcutOption.FollowShortcut);
                    newStreamingFile = new StreamingFile(repo, docClone, version, GetObnevioReadStreamLockObject(repo, docId, version, pageId, annotId));
                }

                // When two requests race, only the copy that was added is initialized. The other
                // copy is disposed, and both callers return whichever copy is in the cache (a copy
                // that fails to initialize throws to the caller that initialized it).
                if (m_streamingFiles.TryAdd(key, newStreamingFile))
                {
                    newStreamingFile.Init();
                }
                else if (!this.IsStreamingCached(repo, docId, version, pageId, annotId, false))
                {
                    // An entry that is stale (other session, changed source or missing file) is
                    // overwritten with the new copy, which this caller then initializes.
                    m_streamingFiles[key] = newStreamingFile;
                    newStreamingFile.Init();
                }
                else
                {
                    newStreamingFile.Dispose();
                }

                // Read back from the cache so callers that raced here return the copy that is
                // stored.
                streamingFile = m_streamingFiles[key];
            }
            else
            {
                m_streamingFiles[key] = streamingFile;
            }

            return streamingFile;
        }

        public object GetObnevioReadStreamLockObject(WARepository repo, int docId, int version, long pageId, int annotId)
        {
            object obj;
            StreamingFileKey key = GetKey(repo, docId, version, pageId, annotId);
            if (!m_streamLockObjectCache.TryGetValue(key, out obj))
            {
                // TryAdd followed by a read means that when two callers race, both get the object
                // that was added first.
                m_streamLockObjectCache.TryAdd(key, new object());
                obj = m_streamLockObjectCache[key];
            }
            else
            {
                m_streamLockObjectCache[key] = obj;
            }
            return obj;
        }

        private StreamingFileKey GetKey(WARepository repo, int docid, int version, long pageId, int annotId)
        {
            // Only the repository name goes into the key; the session is checked against the
            // cached file instead.
            return new StreamingFileKey(repo.Name, docid, version, pageId, annotId);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The lock-object cache is not disposed here.
            if (disposing && m_streamingFiles != null)
            {
                m_streamingFiles.Dispose();
                m_streamingFiles = null;
            }
        }
    }
}
