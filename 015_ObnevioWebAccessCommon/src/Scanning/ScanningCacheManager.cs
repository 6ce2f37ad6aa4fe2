/*
 * Keeps per-session scanning state in ASP.NET session state: one cached document with its id and
 * repository name, a signing key pair, a set of import page file names and a scan entry id. It
 * also holds an application-wide RSA provider and a process-wide version cache. Caching a document
 * always clears the previous one first, which unlocks it and releases its COM wrapper, so each
 * session holds at most one item under DocumentCacheKey. Most accessors check for a current HTTP
 * context and session and fall back to defaults, but CachedDocument and the private CacheDocument
 * read HttpContext.Current.Session directly and need a live request.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;

using LFSO91Lib;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common.Scanning
{
    public static class ScanningCacheManager
    {
        /// <summary>
        /// Session key for the ScanningDocumentCache item; every cache and clear path reads or
        /// writes this one slot.
        /// </summary>
        private const string DocumentCacheKey = "DEFAULT_SCANNING_DOCUMENT";
        private const string SigningKeyPairCacheKey = "DEFAULT_SCANNING_SIGNING_KEYPAIR";
        private static RSACryptoServiceProvider _gRefWorkaround = null;

        /// <summary>
        /// EntryId is kept beside the document so ClearCachedDocument can match an id by comparing
        /// an int instead of reading the COM object.
        /// </summary>
        private class ScanningDocumentCache
        {
            public LFDocument Entry;
            public int EntryId;
            public string Repository;
        }

        public static LFSigningKeyPair CachedKeyPair
        {
            get
            {
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    Object obj = HttpContext.Current.Session["CachedScanningKeyPair"];
                    return obj as LFSigningKeyPair;
                }
                return null;
            }
            set
            {
                // The old pair is read before the overwrite so its COM wrapper can be released
                // once the new one is stored; release failures are ignored, and without a session
                // the assignment is dropped.
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    LFSigningKeyPair currentKeyPair = CachedKeyPair;
                    HttpContext.Current.Session["CachedScanningKeyPair"] = value;
                    
                    if (currentKeyPair != null)
                    {
                        try
                        {
                            // Release the COM object we've just updated in cache
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(currentKeyPair);
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve RSA provider stored in application state. 
        /// </summary>
        /// <param name="appState">Application state dictionary from Application_OnStart global.asax</param>
        /// <returns>RSA Provider. If it is null, it is created. </returns>
        public static RSACryptoServiceProvider RetrieveRsaProvider(HttpApplicationState appState)
        {
            RSACryptoServiceProvider provider = appState["ScanningRsaParams"] as RSACryptoServiceProvider;

            // On a miss the slot is read a second time before a new provider is created.
            if (provider == null)
            {
                provider = appState["ScanningRsaParams"] as RSACryptoServiceProvider;
                // The new provider uses the machine key store, and later calls return this same
                // instance until ClearRsaProvider empties the slot.
                if (provider == null)
                {
                    // Create a new key pair and store it
                    provider = new RSACryptoServiceProvider(new CspParameters() { Flags = CspProviderFlags.UseMachineKeyStore });
                    appState["ScanningRsaParams"] = provider;
                }
            }
            // The provider is also referenced from a static field, so emptying the
            // application-state slot does not drop the last reference to it.
            _gRefWorkaround = provider;

            return provider;
        }

        /// <summary>
        /// Clears the key pair from state
        /// </summary>
        /// <param name="appState"></param>
        public static void ClearRsaProvider(HttpApplicationState appState)
        {
            // Only the application-state slot is emptied; the provider is not disposed and the
            // static reference set by RetrieveRsaProvider stays.
            RSACryptoServiceProvider provider = appState["ScanningRsaParams"] as RSACryptoServiceProvider;
            if (provider != null)
                appState["ScanningRsaParams"] = null;
        }

        /// <summary>
        /// Only this overload checks the entry out. For example, CacheDocument(db, 42) locks entry
        /// 42, then the private CacheDocument unlocks and releases whatever was cached before, then
        /// stores 42.
        /// </summary>
        public static void CacheDocument(LFDatabase repository, int documentId)
        {
            LFDocument document = (LFDocument)repository.GetEntryByID(documentId);

            // Lock POST workflow entry to prevent upload client from moving it until POST workflow is complete. 
            // Unlock happens any time a document is moved out of session state.
            document.LockObject(LFSO91Lib.Lock_Type.CHECKOUT);

            ScanningCacheManager.CacheDocument(repository, document);
        }

        public static void CacheDocument(LFDatabase database, LFDocument document)
        {
            CacheDocument(new ScanningDocumentCache() { Entry = document, EntryId = document.ID, Repository = database.Name });
        }

        /// <summary>
        /// Clearing must come before the store: storing first and clearing afterwards would unlock,
        /// release and drop the item just cached.
        /// </summary>
        private static void CacheDocument(ScanningDocumentCache cacheItem)
        {
            ClearCachedDocument(); // Clears and also unlocks.
            HttpContext.Current.Session[DocumentCacheKey] = cacheItem;
        }

        /// <summary>
        /// Unlock failures are swallowed so the caller still releases the wrapper and empties the
        /// slot.
        /// </summary>
        private static void UnlockEntry(ScanningDocumentCache sl)
        {
            try
            {
                sl.Entry.UnlockObject();
            }
            catch
            {
            }
        }

        public static void ClearCachedDocument()
        {
            ClearCachedDocument(HttpContext.Current.Session);
        }

        public static void ClearCachedDocument(HttpSessionState session, int entryId)
        {
            ClearCachedDocument(session, false, entryId);
        }

        public static void ClearCachedDocument(HttpSessionState session)
        {
            ClearCachedDocument(session, false, null);
        }
        /// <summary>
        /// Null session with a live context uses the context's session; null session with no
        /// context returns at once; a session passed with no context is treated as detached, which
        /// adds the timeout notification.
        /// </summary>
        public static void ClearCachedDocument(HttpSessionState session, bool sessionEnd, int? entryId)
        {
            bool detached = false;
            if (session == null && HttpContext.Current != null)
            {
                session = HttpContext.Current.Session;
            }
            else if (session == null)
            {
                // Cache expired and Context no longer available. don't do anything
                return;
            }
            else if (session != null && HttpContext.Current == null)
            {
                // Detached session (timeout)
                detached = true;
            }

            ScanningDocumentCache document = session[DocumentCacheKey] as ScanningDocumentCache;
            if (document != null)
            {
                // A null entryId clears whatever is cached; with entryId 7 while entry 9 is
                // cached, the method returns and leaves entry 9 in place.
                if (!entryId.HasValue || entryId.Value == document.EntryId)
                {
                    UnlockEntry(document);
                    // The wrapper is released after the unlock because UnlockEntry still calls
                    // through it.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(document.Entry); // Clean up RCW references
                    if (detached)
                        ScanningPerformance.NotifyScanSessionTimeout();
                }
                else
                {
                    return;
                }
            }

            // Also reached when the slot is already empty, which just writes null again.
            session[DocumentCacheKey] = null;
        }

        /// <summary>
        /// The set is created on first read and stored in session; without a session each read
        /// returns a new unstored set, so additions to it are lost.
        /// </summary>
        public static HashSet<string> ImportPageCache
        {
            get
            {
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    Object obj = HttpContext.Current.Session["ImportPageFiles"];
                    if (obj != null)
                    {
                        return (HashSet<string>)obj;
                    }
                    HashSet<string> newCache = new HashSet<string>();
                    HttpContext.Current.Session["ImportPageFiles"] = newCache;
                    return newCache;
                }
                return new HashSet<string>();
            }
            set
            {
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    HttpContext.Current.Session["ImportPageFiles"] = value;
                }
            }
        }

        /// <summary>
        /// -1 means no scan entry: the getter returns it when there is no session or no stored
        /// value, and setting -1 removes the stored value.
        /// </summary>
        public static int CachedScanEntry
        {
            get
            {
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    Object obj = HttpContext.Current.Session["CachedScanEntryId"];
                    if (obj != null)
                    {
                        return (int)obj;
                    }
                }
                return -1;
            }
            set
            {
                if (HttpContext.Current != null && HttpContext.Current.Session != null)
                {
                    if (value == -1)
                        HttpContext.Current.Session["CachedScanEntryId"] = null;
                    else
                        HttpContext.Current.Session["CachedScanEntryId"] = value;
                }
            }
        }

        /// <summary>
        /// Setting null clears the cached document and resets CachedScanEntry to -1; setting a
        /// document caches it through the overload that does not check it out and records its ID.
        /// </summary>
        public static LFDocument CachedDocument
        {
            get
            {
                ScanningDocumentCache sl = HttpContext.Current.Session[DocumentCacheKey] as ScanningDocumentCache;
                if (sl != null)
                {
                    return sl.Entry;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    ClearCachedDocument();
                    CachedScanEntry = -1;
                }
                else
                {
                    CacheDocument(value.Database, value);
                    CachedScanEntry = value.ID;
                }
            }
        }

        #region Test Harness

        public static void CacheLogin(string userName, string encryptedPassword)
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session["ScanningLoginCached"] = true;
                HttpContext.Current.Session["ScanningUserCached"] = userName;
                HttpContext.Current.Session["ScanningPasswordCached"] = encryptedPassword;
            }
        }

        /// <summary>
        /// Returns true only when the flag is set and both strings are non-empty; the outputs start
        /// empty but can become null if the flag is set while a value is missing or not a string.
        /// </summary>
        public static bool RetrieveCachedLogin(out string cachedUser, out string cachedPassword)
        {
            cachedUser = string.Empty;
            cachedPassword = string.Empty;
            if (HttpContext.Current != null && HttpContext.Current.Session != null && HttpContext.Current.Session["ScanningLoginCached"] != null)
            {
                cachedUser = HttpContext.Current.Session["ScanningUserCached"] as string;
                cachedPassword = HttpContext.Current.Session["ScanningPasswordCached"] as string;

                return (!string.IsNullOrEmpty(cachedUser) && !string.IsNullOrEmpty(cachedPassword));
            }
            return false;
        }

        public static void ClearLoginCache()
        {
            if (HttpContext.Current != null && HttpContext.Current.Session != null)
            {
                HttpContext.Current.Session["ScanningLoginCached"] = null;
                HttpContext.Current.Session["ScanningPasswordCached"] = null;
                HttpContext.Current.Session["ScanningUserCached"] = null;
            }
        }

        /// <summary>
        /// Static and shared by every session and request, so each read and write is under
        /// lock(VersionCache); keys are upper-cased repository names plus whatever keys
        /// CacheVersion is given.
        /// </summary>
        private static Dictionary<string, string> VersionCache = new System.Collections.Generic.Dictionary<string, string>();
        public static string UnknownVersion = string.Empty;

        public static void CacheVersion(string key, System.Reflection.Assembly asm)
        {
            // Set the system version
            var asmName = new System.Reflection.AssemblyName(asm.FullName);

            // Cache the version of the assembly under the specified key
            lock (VersionCache)
            {
                VersionCache[key] = asmName.Version.ToString();
            }
        }

        /// <summary>
        /// Reads the empty-string key, so it throws KeyNotFoundException until CacheVersion has
        /// been called with string.Empty; GetVersion with a null repository reads the same entry.
        /// </summary>
        public static string WebAccessVersion
        {
            get
            {
                lock (VersionCache)
                {
                    return VersionCache[string.Empty];
                }
            }
        }

        /// <summary>
        /// Names are upper-cased, so "Main" and "MAIN" share one entry. The server is queried
        /// outside the lock, so two concurrent misses can both query and the last store wins.
        /// </summary>
        public static string GetVersion(ConnectionManager cm, string repository)
        {
            try
            {
                if (repository == null)
                    repository = String.Empty;

                // Look for cached version
                string repos = repository.ToUpper();
                lock (VersionCache)
                {
                    if (VersionCache.ContainsKey(repos))
                    {
                        return VersionCache[repos];
                    }
                }

                // No cached version, get it from the server
                var r = cm.GetRepositoryByName(repository, false);
                // An unknown repository is not cached, so the next call queries the server again.
                if (r == null)
                {
                    return UnknownVersion;
                }
                var server = r.Server;

                lock (VersionCache)
                {
                    VersionCache[repos] = server.Version;

                    return VersionCache[repos];
                }
            }
            catch
            {
                // Any failure returns UnknownVersion without caching, so later calls retry.
                return UnknownVersion;
            }
        }
        #endregion
    }
}
