/*
 * Keeps per-session state in the session's web storage under one fixed key, plus process-wide
 * static caches that map session IDs to the logged-in repository name so log-side code can resolve
 * full or eight-character truncated IDs. Callers fetch or create the info through
 * GetCachedSessionInfo and write it back with Save. Setting LoggedInRepository also fills the
 * static repository cache, and FlushCachedSessions drops entries whose stored info is gone and
 * empties the truncated-ID cache. Service-control settings are read lazily from a DynamoDB table
 * keyed by the repository, and WebServiceCallCache holds results keyed by a JSON form of each call
 * and its arguments.
 */
using Web.Util;
using Web.Util.Cloud;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using Amazon.DynamoDBv2;
using Amazon;
using System.Configuration;
using Obnevio.WebAccess.WebStorage;
using Amazon.S3;
using Amazon.S3.Model;

namespace Obnevio.WebAccess.Common.Util
{
    [Serializable]
    public class WebAccessSessionInfo
    {
        public string DetectedTZ = "";
        public int UTCOffset;
        public int DSTOffset;
        public bool InitializedOffset;
        public string SessionLanguage = "";
        public string LastLanguage = "";
        public bool CheckediDevice;

        public bool LoginCached;
        /// <summary>
        /// Backs LoggedInRepository and is the key ServiceControlSettings passes to the DynamoDB
        /// read, so it must be set before those settings are first read.
        /// </summary>
        private string m_loggedInRepository = "";

        public string UserCached = "";
        public string PasswordCached = "";

        public bool ScanningLoginCached;
        public string ScanningUserCached = "";
        public string ScanningPasswordCached = "";

        public int TreeMaxFolders;

        public string LastLoginError = "";
        public string CustomLoginPage = "";
        public string StaticBaseUrl = "";
        public bool ScanningSessionTrace;
        public bool ScanningPerformanceTrace;
        public bool ScanningScrubTrace;

        public Dictionary<string, string> ExportSettings = new Dictionary<string, string>();

        public string WAACSAuth = "";

        public Culture.NumberSeparators BrowserNumberSeparators = new Culture.NumberSeparators();

        /// <summary>
        /// Filled lazily by ServiceControlSettings; it stays null after a failed load, so the next
        /// get tries again.
        /// </summary>
        private ServiceControlClass m_serviceControlSettings;
        /// <summary>
        /// Process-wide map from full session ID to repository name, written by the
        /// LoggedInRepository setter and CacheRepositoryForSessionId, pruned by
        /// RemoveCachedSessionInfo and FlushCachedSessions.
        /// </summary>
        private static ConcurrentDictionary<string, string> s_sessionRepositoryCache = new ConcurrentDictionary<string, string>();

        // Cache for the lookup of full session IDs from truncated session IDs (from logs)
        private static ConcurrentDictionary<string, string> s_truncatedSessionIdRepoCache = new ConcurrentDictionary<string, string>();

        private const string StorageKey = "SessionInfo";

        // keep track of language per session so that we only set it to the session info if it has change (doing that on every call can cause a performance issue)
        private static Dictionary<string, Tuple<string, DateTime>> s_sessionLanguageCache = new Dictionary<string, Tuple<string, DateTime>>();
        /// <summary>
        /// Every access to s_sessionLanguageCache locks on the dictionary itself; starting this at
        /// MinValue makes the first update run a cleanup pass.
        /// </summary>
        private static DateTime s_sessionLanguageCacheCleanupTimestamp = DateTime.MinValue;


        /// <summary>
        /// Session whose storage Save writes to, and the key the LoggedInRepository setter uses in
        /// the static cache.
        /// </summary>
        internal string m_sessionId;

        internal WebAccessSessionInfo(string _sessionId)
        {
            m_sessionId = _sessionId;
        }

        public static WebAccessSessionInfo GetCachedSessionInfo(string sessionId)
        {
            // When nothing is stored, a fresh instance is assigned to the persisted Value, the
            // same way Save stores one, so later calls for this session see that instance.
            var persistedObject = StorageCenterHelper.GetWebStorage(sessionId).GetPersistedObject<WebAccessSessionInfo>(StorageKey, WebStorageTech.Default, WebStorageType.Session);
            if (persistedObject.Value == null)
            {
                persistedObject.Value = new WebAccessSessionInfo(sessionId);
            }
            return persistedObject.Value;
        }

        public static void RemoveCachedSessionInfo(string sessionId)
        {
            // The repository mapping is dropped before the stored info is cleared, so repository
            // lookups stop resolving this session.
            s_sessionRepositoryCache.TryRemove(sessionId, out _);
            var persistedObject = StorageCenterHelper.GetWebStorage(sessionId).GetPersistedObject<WebAccessSessionInfo>(StorageKey, WebStorageTech.Default, WebStorageType.Session);

            // Deleting via Value=null allows for a heurisitc to better reduce the size of the internal storage.
            persistedObject.Value = null;
        }

        public static void FlushCachedSessions()
        {
            CallTracer.GetCallTracer().TraceMethod(null, "FlushCachedSessions");

            // remove any stored repo names for expired sessions
            if (WebStorageUtil.PersistentStorageMode())
            {
                // Iterates a snapshot of the keys so entries can be removed during the loop; a key
                // is dropped only when its session has no stored info left.
                foreach (var key in s_sessionRepositoryCache.Keys.ToArray())
                {
                    var persistedObject = StorageCenterHelper.GetWebStorage(key).GetPersistedObject<WebAccessSessionInfo>(StorageKey, WebStorageTech.Default, WebStorageType.Session);
                    if (persistedObject.Value == null)
                    {
                        s_sessionRepositoryCache.TryRemove(key, out _);
                    }
                    // prevent 503s. If there are a lot of sessions to clean up, we do not want to do an IO burst with all the expiring sessions
                    if (WebStorageUtil.PersistentStorageMode())
                    {
                        // Pauses 5 ms per key, so 2000 cached sessions take at least 10 seconds to
                        // scan.
                        Thread.Sleep(5);
                    }
                }
            }

            // Cleared on every flush, even when persistent storage mode is off.
            s_truncatedSessionIdRepoCache.Clear();
        }

        public static string LoggedInRepoFromSessionId(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
            {
                return "";
            }
            // An eight-character ID is treated as a prefix, as seen in logs, and replaced by the
            // first cached full ID starting with it; when several share the prefix, which one is
            // found first is not defined.
            if (sessionId.Length == 8)
            {
                // completed the session info using the first 8 characters of the sessionID
                foreach (var kvp in s_sessionRepositoryCache)
                {
                    if (kvp.Key.StartsWith(sessionId))
                    {
                        sessionId = kvp.Key;
                        break;
                    }
                }
                // Still eight characters means no cached ID matched.
                if (sessionId.Length == 8)
                {
                    return "";
                }
            }

            // A null stored value counts as not found.
            if (s_sessionRepositoryCache.TryGetValue(sessionId, out string repo) && repo != null)
            {
                return repo;
            }

            return "";
        }

        public static void CacheRepositoryForSessionId(string sessionId, string repoName)
        {
            // Null or empty input is ignored, so empty repository names never enter the cache.
            if (string.IsNullOrEmpty(sessionId) || string.IsNullOrEmpty(repoName))
            {
                return;
            }
            s_sessionRepositoryCache[sessionId] = repoName;
        }

        public static string LoggedInRepoFromTruncatedSessionId(string sessionId)
        {
            // IDs containing "global" never resolve to a repository.
            if (string.IsNullOrEmpty(sessionId) || sessionId.Contains("global"))
            {
                return "";
            }
            string repo = "";
            if (s_truncatedSessionIdRepoCache.TryGetValue(sessionId, out repo))
            {
                return repo;
            }

            repo = LoggedInRepoFromSessionId(sessionId);
            if (repo == null)
            {
                repo = "";
            }
            // Only non-empty results are cached, so a miss is looked up again on every call.
            if (!string.IsNullOrEmpty(repo))
            {
                s_truncatedSessionIdRepoCache[sessionId] = repo;
            }
            // Since this only pertains to the P2P scenario,
            // we shouldn't cache more than a trivial number of sessions.
            if (sessionId.StartsWith("a") && s_truncatedSessionIdRepoCache.Count > 1000)
            {
                s_truncatedSessionIdRepoCache.Clear();
            }

            return repo;
        }

        public ServiceControlClass ServiceControlSettings
        {
            get
            {
                // Region and table name come from the AWSRegion and CloudImportServicesTableName
                // app settings; any exception is logged and the property returns null.
                if (m_serviceControlSettings == null)
                {
                    try
                    {
                        IAmazonDynamoDB dynamoClient = new AmazonDynamoDBClient(RegionEndpoint.GetBySystemName(System.Configuration.ConfigurationManager.AppSettings["AWSRegion"]));
                        WebImportServiceDynamo importCloudServiceDynamoTable = new WebImportServiceDynamo(System.Configuration.ConfigurationManager.AppSettings["CloudImportServicesTableName"]);
                        var importConfigure = importCloudServiceDynamoTable.ReadFromDynamo(dynamoClient, m_loggedInRepository);
                        m_serviceControlSettings = importConfigure.ServiceControl;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogImportantException(ex);
                    }
                }

                return m_serviceControlSettings;
            }
        }

        public string LoggedInRepository
        {
            get
            {
                return m_loggedInRepository;
            }
            set
            {
                m_loggedInRepository = value;
                // Mirrors the value into the static cache so lookups by session ID find the
                // repository without loading this object.
                s_sessionRepositoryCache[m_sessionId] = m_loggedInRepository;
            }
        }

        /// <summary>
        /// Skips the storage write when the cached tag already matches; the lock is not held while
        /// the session info is written.
        /// </summary>
        public static void UpdateSessionLanguage(string sessionID, string ietfLanguageTag)
        {
            lock (s_sessionLanguageCache)
            {
                Tuple<string, DateTime> language;
                if (s_sessionLanguageCache.TryGetValue(sessionID, out language) && language.Item1 == ietfLanguageTag) return; // do nothing
            }

            GetCachedSessionInfo(sessionID).SessionLanguage = ietfLanguageTag;

            lock (s_sessionLanguageCache)
            {
                s_sessionLanguageCache[sessionID] = new Tuple<string, DateTime>(ietfLanguageTag, DateTime.Now);

                // Runs at most once every five minutes and removes entries older than one hour; a
                // removed entry only means the next call for that session writes the language
                // again.
                if (DateTime.Now.Subtract(s_sessionLanguageCacheCleanupTimestamp).TotalMinutes > 5) // periodic cleanup of the dictionary (introducing a new timer seemed too heavy for this)
                {
                    foreach (var kvp in s_sessionLanguageCache.ToArray())
                    {
                        if (DateTime.Now.Subtract(kvp.Value.Item2).TotalHours > 1)
                            s_sessionLanguageCache.Remove(kvp.Key);
                    }
                    s_sessionLanguageCacheCleanupTimestamp = DateTime.Now;
                }
            }
        }

        /// <summary>Writes this information back to the session's web storage, so a change made to it is kept.</summary>
        public void Save()
        {
            // Replaces whatever object is stored under the key with this instance.
            StorageCenterHelper.GetWebStorage(m_sessionId).GetPersistedObject<WebAccessSessionInfo>(StorageKey, WebStorageTech.Default, WebStorageType.Session).Value = this;
        }

        /// <summary>The session's cached information; with createIfMissing false, null when there is none yet.</summary>
        public static WebAccessSessionInfo GetCachedSessionInfo(string sessionId, bool createIfMissing)
        {
            // With createIfMissing true this defers to the one-argument overload, which also
            // stores a new instance.
            if (createIfMissing)
            {
                return GetCachedSessionInfo(sessionId);
            }
            return StorageCenterHelper.GetWebStorage(sessionId).GetPersistedObject<WebAccessSessionInfo>(StorageKey, WebStorageTech.Default, WebStorageType.Session).Value;
        }
    }

    /// <summary>
    /// Collects results per instance with no locking; recording the same call with the same
    /// arguments overwrites the earlier result.
    /// </summary>
    public class WebServiceCallCache
    {
        private Dictionary<string, Object> m_results = new Dictionary<string, object>();

        public void AddCall(object result, string webServiceCall, params object[] arguments)
        {
            // The key is the call name followed by the arguments in order, serialized to JSON, so
            // AddCall(r, "GetItems", 5, "x") stores r under ["GetItems",5,"x"].
            List<object> key = new List<object>(arguments.Length + 1);
            key.Add(webServiceCall);
            foreach (var arg in arguments)
            {
                key.Add(arg);
            }

            JavaScriptSerializer js = new JavaScriptSerializer();
            m_results[js.Serialize(key)] = result;
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so later AddCall calls show up in it.
        /// </summary>
        public Dictionary<string, object> GetResult()
        {
            return m_results;
        }
    }
}
