/*
 * Keeps, for each web session, a cache of rendered page images stored as files. Each image is
 * keyed by repository, page, user, scale, search and page version. GetCache keeps one BitmapCache
 * in session state, and its dictionary is wrapped by a ComputationCache and also registered with a
 * process-wide CacheManager. GetBitmapCacheEntryPath returns the file path of a fresh hit;
 * otherwise PrepareCache runs ExportFunc through the computation cache and the lookup is repeated.
 * An entry is stale when the document changed after it was made or its rotation differs, and
 * disposing an entry deletes its file.
 */
using DocumentProcessor91;
using ICSharpCode.SharpZipLib;
using System;
using LFSO91Lib;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Util;
using ComponentArt.Web.UI;
using Web.Util.Cache;
using Web.Util;
using System.IO;

namespace Obnevio.WebAccess.Common.Imaging
{
    public partial class BitmapCache : IDisposable
    {
        #region BitmapCache structs

            /// <summary>
            /// Identity of a cached image. CompareTo compares page, session, user, scale,
            /// repository, search and version, but not Rotation, CacheTime or TimeStamp. So a
            /// request with another rotation or a newer modification time finds the old entry, and
            /// the callers' stale checks compare those two fields to decide whether to replace it.
            /// </summary>
            internal struct CacheKey : IComparable<CacheKey>
            {
                public readonly string ReposName;
                public readonly string PageGuid;
                public readonly int Scale;
                public readonly int Rotation;
                public readonly DateTime CacheTime;
                public readonly string SearchGuid;
                public readonly long TimeStamp;
                public readonly string SessionID;
                public readonly string UserSID;
                public readonly int Version; // this is a pages version, not a document version.

                /// <summary>
                /// SessionID is always set to empty here, so it never separates keys. An empty
                /// search is stored as null, so empty and null searches give equal keys.
                /// </summary>
                public CacheKey(string reposName, string pageGuid, int version, int scale,
                    int rotation, DateTime lastModified, string search, long ticks, string userSID)
                {
                    ReposName = reposName;
                    PageGuid = pageGuid;
                    Scale = scale;
                    Rotation = rotation;
                    CacheTime = lastModified;
                    SearchGuid = string.IsNullOrEmpty(search) ? null : search;
                    TimeStamp = ticks;
                    SessionID = "";
                    UserSID = userSID;
                    Version = version;
                }

                public override bool Equals(object obj)
                {
                    return Equals((CacheKey)obj);
                }

                public bool Equals(CacheKey other)
                {
                    return CompareTo(other) == 0;
                }
                /// <summary>
                /// Hashes a subset of the fields CompareTo uses (Version is left out), so keys that
                /// compare equal get the same hash. A null SearchGuid is hashed as the empty
                /// string.
                /// </summary>
                public override int GetHashCode()
                {
                    var searchGuid = SearchGuid == null ? "" : SearchGuid;
                    return UserSID.GetHashCode() ^ SessionID.GetHashCode()
                        ^ Scale.GetHashCode() ^ PageGuid.GetHashCode() ^ ReposName.GetHashCode() ^ searchGuid.GetHashCode();
                }

                public int CompareTo(CacheKey other)
                {
                    int cmp = 0;
                    if ((cmp = PageGuid.CompareTo(other.PageGuid)) != 0)
                        return cmp;
                    if ((cmp = SessionID.CompareTo(other.SessionID)) != 0)
                        return cmp;
                    if ((cmp = UserSID.CompareTo(other.UserSID)) != 0)
                        return cmp;
                    if ((cmp = Scale.CompareTo(other.Scale)) != 0)
                        return cmp;
                    if ((cmp = ReposName.CompareTo(other.ReposName)) != 0)
                        return cmp;
                    // string.Compare accepts nulls and orders null before any string, so two keys
                    // without a search compare equal here.
                    if ((cmp = string.Compare(SearchGuid, other.SearchGuid)) != 0)
                        return cmp;
                    if ((cmp = Version.CompareTo(other.Version)) != 0)
                        return cmp;
                    return 0; //equal
                }
            }

            /// <summary>
            /// Owns one image file on disk. Disposing or finalizing the entry deletes that file, so
            /// an entry must not be disposed while its FileName is still being read.
            /// </summary>
            internal class CacheEntry : IDisposable
            {
                internal readonly CacheKey Key;
                public readonly string FileName;
                private bool IsDisposed { get; set; }
                public bool IsChecksumInvalid { get; private set; }
                public DateTime LastAccess { get; private set; }

                /// <summary>
                /// -1 marks a size that has not been read yet; FileSize fills it lazily.
                /// </summary>
                private long m_fileSize = -1;

                internal CacheEntry(CacheKey key, string fileName)
                {
                    Key = key;
                    FileName = fileName;
                    IsChecksumInvalid = false;
                    LastAccess = DateTime.Now;
                }

                /// <summary>
                /// Returns this so the call can be chained after a lookup.
                /// </summary>
                public CacheEntry MarkAccessed()
                {
                    LastAccess = DateTime.Now;
                    return this;
                }

                public void SetChecksumInvalid()
                {
                    IsChecksumInvalid = true;
                }

                public long FileSize
                {
                    get
                    {
                        // While the file does not exist the value stays -1 and the check repeats
                        // on the next read. Once read, the size is not refreshed.
                        if (m_fileSize == -1 && File.Exists(FileName)) //get the filesize first time here
                            m_fileSize = new FileInfo(FileName).Length;
                        return m_fileSize;
                    }
                }

                public void Dispose()
                {
                    try
                    {
                        // Setting 0 rather than -1 keeps FileSize from trying to read the deleted
                        // file again.
                        m_fileSize = 0;
                        // IsDisposed stops a second delete, for example when the finalizer runs
                        // after Dispose. Any failure to delete is ignored and the entry is still
                        // marked disposed.
                        if (!IsDisposed)
                            File.Delete(FileName);
                    }
                    catch (Exception)
                    {
                    }
                    IsDisposed = true;
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// An entry dropped without Dispose still has its file deleted here.
                /// </summary>
                ~CacheEntry()
                {
                    Dispose();
                }
            }
        #endregion

        /// <summary>
        /// Watermark flags read once from the connection and server at construction; later changes
        /// are not seen by an existing instance.
        /// </summary>
        public class StaticProperties
        {
            public bool ServerHasWatermarks { get; private set; }
            public bool UserHasGroupWatermark { get; private set; }
            public bool DemoWatermark { get; private set; }

            public StaticProperties(LFDatabase db)
            {
                UserHasGroupWatermark = db.CurrentConnection.GetEffectiveWatermarks().Count > 0;
                ServerHasWatermarks = db.Server.HasFeature("Watermark");
                DemoWatermark = WatermarkSpecHelper.HasDemoLicense(db);
            }
        }

        /// <summary>
        /// One CacheManager, built from the configured image cache settings, is shared by the
        /// BitmapCache of every session; each constructor registers its own dictionary with it.
        /// </summary>
        private static CacheManager s_cacheMan = new CacheManager(Configuration.GetConfiguration().ImageCacheSettings);

        private StaticProperties m_statProps;
        private ComputationCache<CacheKey, CacheEntry> m_mruCache;
        /// <summary>
        /// The same dictionary instance is passed to m_mruCache and to s_cacheMan.
        /// </summary>
        private ConcurrentDictionary<CacheKey, CacheEntry> m_dict;

        // only allow creation through GetCache
        private BitmapCache()
        {
            // The dictionary has to exist before the ComputationCache and the CacheManager receive
            // it.
            m_dict = new ConcurrentDictionary<CacheKey, CacheEntry>();
            m_mruCache = new ComputationCache<CacheKey, CacheEntry>(m_dict);
            s_cacheMan.RegisterCache(m_dict);
        }

        // retrieve or aquire a cache for this session, Session must be initialized
        public static BitmapCache GetCache(HttpSessionState s)
        {
            // A missing value, or one that is not a BitmapCache, yields null through the as cast,
            // and a new cache is then created and stored under the same session key.
            var c = s["BitmapCache"] as BitmapCache;
            if (c == null)
                s["BitmapCache"] = c = new BitmapCache();
            return c;
        }

        public bool PrepareCache(WebAccessSession waSession, string dbname, string pageid,
            int rotation, int scale, LFDocumentPages docpages, LFPage page,
            string search, long ticks, Document_Format format)
        {
            // Forwards with page version 0.
            return this.PrepareCache(waSession, dbname, pageid, 0, rotation, scale, docpages, page, search, ticks, format);
        }

        /// <summary>
        /// Same flow as the public overload, but it takes a ready key and a caller-chosen priority
        /// for ExportFunc. Staleness is judged against the LastChanged of the document reached
        /// through docpages.
        /// </summary>
        private bool PrepareCache(WebAccessSession waSession, CacheKey key,
            LFDocumentPages docpages, Document_Format format, int pagePriority)
        {
            var sid = ((LFConnection)docpages.Database.CurrentConnection).SID;
            var UploadedTime = ((LFDocument)docpages.Document).LastChanged;

            // QueryCache returns the stored entry for key or, on a miss, stores what the lambda
            // produces. Because key equality ignores rotation and time, a hit may still be out of
            // date.
            var val = m_mruCache.QueryCache(key, k => ExportFunc(waSession, k, docpages, format, pagePriority));

            // expire the cache if it is stale
            if (val != null && (val.Key.CacheTime < UploadedTime || val.Key.Rotation != key.Rotation))
            {
                // Only the caller whose Remove succeeded disposes the entry, so its file is not
                // deleted twice. For example, an entry exported at rotation 0 matches a request at
                // rotation 90; it is removed and a new one is exported with the requested key.
                if (m_mruCache.Remove(key))
                    val.Dispose();
                val = m_mruCache.QueryCache(key, k => ExportFunc(waSession, k, docpages, format, pagePriority));
            }

            // True only when an entry exists and has been flagged through SetChecksumInvalid. A
            // null val gives false.
            return (val != null) && val.IsChecksumInvalid;
        }

        /// <summary>
        /// Builds the key from the page's database connection SID and the document's LastChanged,
        /// and uses the default-priority ExportFunc.
        /// </summary>
        public bool PrepareCache(WebAccessSession waSession, string dbname, string pageid, int version,
            int rotation, int scale, LFDocumentPages docpages, LFPage page,
            string search, long ticks, Document_Format format)
        {
            var sid = ((LFConnection)page.Database.CurrentConnection).SID;
            var UploadedTime = ((LFDocument)page.Document).LastChanged;
            var key = new CacheKey(dbname, pageid, version, scale, rotation,
                UploadedTime, search, ticks, sid);

            var val = m_mruCache.QueryCache(key, k => ExportFunc(waSession, k, docpages, format));

            // expire the cache if it is stale
            if (val != null && (val.Key.CacheTime < UploadedTime || val.Key.Rotation != rotation))
            {
                if (m_mruCache.Remove(key))
                    val.Dispose();
                val = m_mruCache.QueryCache(key, k => ExportFunc(waSession, k, docpages, format));
            }

            return (val != null) && val.IsChecksumInvalid;
        }

        /// <summary>
        /// adds a cache entry, but doesn't return an image
        /// </summary>
        private CacheEntry ExportFunc(WebAccessSession waSession, CacheKey key, LFDocumentPages docpages, Document_Format format)
        {
            // Fixed priority for pages prepared through the public PrepareCache;
            // GetBitmapCacheEntryPath passes 2 unless given another value.
            int sessionSectionPriority = 100;
            return ExportFunc(waSession, key, docpages, format, sessionSectionPriority);
        }

        /// <summary>
        /// Add throws ArgumentException when the key is already present. That case becomes a false
        /// result that hands back the stored entry instead of the new one.
        /// </summary>
        private bool TryAdd(IDictionary<CacheKey, CacheEntry> dict, CacheKey key, CacheEntry value,
            out CacheEntry existingVal)
        {
            try
            {
                dict.Add(key, value);
                existingVal = null;
                return true;
            }
            catch (ArgumentException)
            {
                existingVal = dict[key];
                return false;
            }
        }

        /// <summary>
        /// Cache a document's DocView image so that rotating the page does not need a service request
        /// </summary>
        public static void CacheDocView(WebAccessSession waSession, string path, int docID)
        {
            try
            {
                // Any failure while loading the DocView image is swallowed, so caching it never
                // breaks the caller.
                waSession.CachedDocviewImage.GetLfiBitmapSource(path, docID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Does the cache contain the image for the requested parameters?
        /// Returns the cache entry, or null if it is missing or stale.
        /// </summary>
        /// <param name="key">The Cache key containing the query being made.</param>
        /// <returns>The cache entry on success, otherwise null.</returns>
        private CacheEntry FindCacheEntry(CacheKey key)
        {
            CacheEntry value = null;
            // Compares against the requested key's CacheTime, the document's LastChanged at
            // request time. An entry stamped with an older time than the request carries is
            // treated as stale.
            if (m_mruCache.TryGetValue(key, out value))
            {
                // expire the cache if it is stale
                if (value.Key.CacheTime < key.CacheTime || value.Key.Rotation != key.Rotation)
                {
                    // A stale entry is removed here and the lookup reports a miss, so the caller
                    // prepares a new one.
                    m_mruCache.Remove(key);
                    return null;
                }
                else
                {
                    // A fresh hit refreshes LastAccess.
                    value.MarkAccessed();                    
                    return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Path of a fresh entry, or null when it is missing or stale.
        /// </summary>
        private string FindEntryPath(CacheKey key)
        {
            CacheEntry v = FindCacheEntry(key);
            if (v != null)
                return v.FileName;
            return null;
        }

        public string GetBitmapCacheEntryPath(string dbname, string pageId, int rotation, int scale, int documentId, int pageNum,
            string search, long ticks)
        {
            // TIFF is the default format for callers that do not name one.
            return GetBitmapCacheEntryPath(dbname, pageId, rotation, scale, documentId, pageNum, search, ticks, Document_Format.DF_TIFF);
        }

        /// <summary>
        /// Finds the file path of the image in the cache.
        /// Note that this will not tell you if the image is valid!
        /// Use PrepareCache() to ensure proper state.
        /// </summary>
        /// <param name="format">
        /// Originally this method only loaded TIFFs, but we have since upgraded
        /// to JPEG. Because the cacheing is concurrent, the code begs for a mismatch in what we are expecting
        /// and what is returned. In some cases we need to override in order to match what is desired, as opposed
        /// to what is expected. You cannot just change upgrade to only use a Document_Format.DF_JPEG for all cases;
        /// this will cause page rasting to fail.
        /// </param>
        public string GetBitmapCacheEntryPath(string dbname, string pageId, int rotation, int scale, int documentId, int pageNum,
            string search, long ticks, Document_Format format)
        {
            // This overload always looks up page version 0.
            var waPage = new WAPage(dbname, documentId, pageNum, 0);
            return this.GetBitmapCacheEntryPath(waPage, pageId, rotation, scale, search, 0, ticks, format);
        }

        public string GetBitmapCacheEntryPath(WAPage waPage, string pageId, int rotation, int scale,
            string search, int versionNum, long ticks, Document_Format format)
        {
            // Priority 2 is handed on to ExportFunc when the image has to be prepared.
            var pagePriority = 2;
            return this.GetBitmapCacheEntryPath(waPage, pageId, rotation, scale, search, versionNum, ticks, format, pagePriority);
        }

        public string GetBitmapCacheEntryPath(WAPage waPage, string pageId, int rotation, int scale,
            string search, int versionNum, long ticks, Document_Format format, int pagePriority)
        {
            var page = waPage.Page;
            // A null pageId falls back to the page's own PageID.
            if (pageId == null)
                pageId = page.PageID;
            var lastModified = waPage.Document.LastChanged;
            var db = waPage.Database;
            var sid = db.CurrentConnection.SID;
            var key = new CacheKey(db.Name, pageId, versionNum, scale, rotation, lastModified, search, ticks, sid);
            // First lookup. On a miss or a stale entry, PrepareCache exports the image and the
            // second lookup reads it. The result can still be null if preparation stored no entry.
            var path = FindEntryPath(key);
            if (path != null)
                return path;
            PrepareCache(waPage.Session, key, waPage.Pages, format, pagePriority);
            return FindEntryPath(key);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ConcurrentDictionary.Values returns a snapshot, so entries gathered before Clear
                // are still disposed afterwards, deleting their files.
                ICollection<CacheEntry> Keys = m_dict.Values;
                m_mruCache.Clear();

                foreach (var entry in Keys)
                    entry.Dispose();
            }
        }

        ~BitmapCache()
        {
            // The finalizer passes false, so nothing is released here; each entry's own finalizer
            // deletes its file.
            Dispose(false);
        }

        public void Dispose()
        {
            // Disposes every cached entry and skips this object's finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
