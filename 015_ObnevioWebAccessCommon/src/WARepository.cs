/*
 * Wraps one user's connection to a repository for the web layer: it holds the session, the
 * registration and two session ids, and sends most per-repository data through a
 * RepositoryCacheManager kept in a static map keyed by InstanceGuid. Per-user listings and the
 * DocuSign proxy are kept in session web storage under keys built from InstanceGuid, and each
 * listing is guarded by its own lock. Custom serialization carries only the session, registration,
 * ids, display name, plugin token, release flag and session log level; every other member is
 * rebuilt lazily on first use. The constructor registers the cache manager, and Destroy removes
 * it, stops preloading, closes the session and releases the folder notifier.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Amazon.DynamoDBv2;
using DocusignIntegration;
using Obnevio.DistributedProcessing.Modules.OcrLfEntryModuleInterface;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Activity;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common.DccIntegration;
using Obnevio.WebAccess.Common.Imaging;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.Cloud;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using static Obnevio.WebAccess.Common.Util.Culture;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;
using LfPortable.Security.Principal;
using System = global::System; // shadowing hack because we are declaring our own 'Obnevio.WebAccess.Util.System'
using Web.Util;
using Web.Util.Cloud;
using Web.Util.Security;
using Obnevio.IdentityModel;
using System.Configuration;
using Obnevio.WebAccess.Common.Streaming;
using System.Web;

namespace Obnevio.WebAccess.Common
{
    // this is main repository connection class, now.
    [Serializable]
    public partial class WARepository : ISerializable
    {
        /// <summary>
        /// Created on the first CloneSession call and reused by later calls.
        /// </summary>
        private ValidSerializationBinder m_sessionBinder;
        /// <summary>
        /// Set by the constructor, which falls back to a new WARepositoryServices when none is
        /// passed; the deserialization constructor always uses that default.
        /// </summary>
        private IWARepositoryServices m_services;
        private RepositoryRegistration m_repoReg;
        [NonSerialized]
        private FolderChangeNotifier folderChangeNotifier;
        /// <summary>
        /// Static, so one client is shared by every instance; it is created on first need in the
        /// FolderChangeNotifier getter.
        /// </summary>
        private static DistributedClient folderChangeClient;
        /// <summary>
        /// Filled once by InitNumberSeparators and read by both separator properties.
        /// </summary>
        private Culture.NumberSeparators m_numberSeparators;
        /// <summary>
        /// When true, no local notifier is built and the FolderChangeNotifier getter returns a
        /// dummy.
        /// </summary>
        private bool m_skipNotification;
        private ISession m_session;
        private bool m_isSystemManager;
        [NonSerialized]
        private NewColumnDisplayManager m_newColumnDisplayManager;
        [NonSerialized]
        private OpenEntries m_OpenEntries;
        [NonSerialized]
        private ActiveFolderListing m_ActiveFolderListing;
        [NonSerialized]
        private ActiveRecycleBinListing m_ActiveRecycleBinListing;
        [NonSerialized]
        private ActiveSearchListing m_ActiveSearchListing;
        [NonSerialized]
        private ActiveRecordsListing m_ActiveRecordsListing;
        [NonSerialized]
        private ActiveFileShareListing m_ActiveFileShareListing;
        [NonSerialized]
        private SearchCache m_SearchCache;
        /// <summary>
        /// Set to true after the first GetAuditReasons load, even if that load failed, so the load
        /// is not retried.
        /// </summary>
        private bool InitializedAuditReasons;
        /// <summary>
        /// Audit reasons grouped by event type, filled once under AuditReasonLock.
        /// </summary>
        private Dictionary<AuditEventType, List<AuditReason>> AuditReasons;
        protected MetadataServiceManager m_metadataServiceManager;
        private string m_claimsEmailAddress;
        private RepositoryPreloadThread m_preloadWorker;
        protected RecentEntryBuffer m_RecentEntryBuffer;
        protected RecentSearchBuffer m_RecentSearchBuffer;
        /// <summary>
        /// Null until ManagementPageAccess first computes it; the value then holds for the life of
        /// the instance.
        /// </summary>
        private bool? m_managementPageAccess;
        /// <summary>
        /// Created lazily by UserSettingsChangeDictionary with case-insensitive keys.
        /// </summary>
        private ConcurrentDictionary<string, string> userSettingsChangeDictionary;
        /// <summary>
        /// Tri-state cache: -1 means not yet decided, 1 enabled, 0 disabled.
        /// </summary>
        private int m_elasticSearchEnabled = -1;
        private string m_displayName = "";
        /// <summary>
        /// Guid.Empty means the repository guid has not been read from the session yet.
        /// </summary>
        private Guid m_repoGuid = Guid.Empty;
        /// <summary>
        /// Field initializers run in every instance constructor, the serialization constructor
        /// included, so these lock objects exist again after deserialization. Because the class
        /// implements ISerializable, only the values written in GetObjectData travel at all, with
        /// or without [NonSerialized].
        /// </summary>
        [NonSerialized]
        public readonly object ActiveFolderListingLock = new object();
        [NonSerialized]
        public readonly object ActiveRecycleBinListingLock = new object();
        public readonly object ActiveSearchListingLock = new object();
        [NonSerialized]
        public readonly object ActiveRecordsListingLock = new object();
        [NonSerialized]
        public readonly object ActiveFileShareListingLock = new object();
        /// <summary>
        /// Guards the one-time load of AuditReasons in GetAuditReasons.
        /// </summary>
        public readonly ReaderWriterLockSlim AuditReasonLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Lets SetLocaleCalendarType compare and update m_localeCalendarType as one step.
        /// </summary>
        private SingleComputationLock m_calendarTypeLock = new SingleComputationLock();
        /// <summary>
        /// Reset to empty whenever a session is assigned or terminated, so the next
        /// SetLocaleCalendarType call sees a different value and stores the new one.
        /// </summary>
        private string m_localeCalendarType = string.Empty;

        /// <summary>
        /// Static and shared by all instances: each live instance's cache manager, keyed by its
        /// InstanceGuid. TrimCache and DeleteSessionCache walk it, and Destroy removes the entry
        /// for its own instance.
        /// </summary>
        private static ConcurrentDictionary<Guid, RepositoryCacheManager> globalRepositoryCacheMap = new ConcurrentDictionary<Guid, RepositoryCacheManager>();

        /// <summary>
        /// The session and the registration may be null; a null session gives an instance whose
        /// Session getter throws until a session is assigned through the internal setter.
        /// </summary>
        public WARepository(ISession sess, RepositoryRegistration repoReg, string sessionId, bool skipNotification, IWARepositoryServices services = null)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "Initializing WARepository");
            m_session = sess;
            m_repoReg = repoReg;
            ASPSessionID = sessionId;
            // A fresh guid per instance; it keys the cache map and every web-storage key built in
            // this class.
            InstanceGuid = Guid.NewGuid();
            if (m_session != null)
            {
                WebStorageSessionId = m_session.Guid.ToString();
            }
            else
            {
                // Without a session, the storage id is InstanceGuid with its first four characters
                // replaced by zeros, for example "3f2a1c9e-..." becomes "00001c9e-...". The
                // Session setter later replaces it with the session guid.
                char[] chars = InstanceGuid.ToString().ToCharArray();
                chars[0] = '0';
                chars[1] = '0';
                chars[2] = '0';
                chars[3] = '0';
                WebStorageSessionId = new string(chars);
            }
            // The plugin token is built only when webtools are not hidden and a registration
            // exists; otherwise it stays null.
            if (!HiddenFeatures.GetHiddenFeatures().HideWebtools && repoReg != null)
            {
                PluginSecurityToken = WebtoolsHelpers.GenerateSecurityToken(repoReg.Name, StringUtil.SafeSessionId(ASPSessionID));
            }
            m_skipNotification = skipNotification;
            if (sess != null && WebStorageUtil.GetWebStorageMode() == WebStorageMode.InProc && !m_skipNotification)
            {
                // Needs the long-poll queue of the legacy storage for WebStorageSessionId, so
                // WebStorageSessionId must already be set above.
                folderChangeNotifier = new FolderChangeNotifier(new NotificationManager(sess), sessionId, GetLongPollMessageQueue());
            }
            // InstanceGuid is new, so this adds an entry and does not replace one.
            globalRepositoryCacheMap[InstanceGuid] = new RepositoryCacheManager(this);
            m_services = services;
            if (m_services == null)
            {
                m_services = new WARepositoryServices();
            }
        }

        public IWARepositoryServices Services
        {
            get { return m_services; }
        }

        /// <summary>
        /// Each step has its own try block, so a failure in one is logged and the later steps still
        /// run. The cache manager is removed from the shared map before it is cleared, so TrimCache
        /// and DeleteSessionCache no longer find it.
        /// </summary>
        public void Destroy()
        {
            try
            {
                RepositoryCacheManager cacheManager;
                globalRepositoryCacheMap.TryRemove(InstanceGuid, out cacheManager);
                if (cacheManager != null)
                {
                    cacheManager.Clear(true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            try
            {
                if (m_preloadWorker != null)
                {
                    m_preloadWorker.Abort();
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            try
            {
                if (m_session != null)
                {
                    m_session.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            ReleaseFolderChangeNotifier();
        }

        /// <summary>
        /// Disposes the local notifier and nulls the field; a second call finds null and skips
        /// Dispose. In cloud mode it also removes the notifier registered for WebStorageSessionId,
        /// whether or not a local one existed.
        /// </summary>
        public void ReleaseFolderChangeNotifier()
        {
            try
            {
                if (folderChangeNotifier != null)
                {
                    folderChangeNotifier.Dispose();
                }
                folderChangeNotifier = null;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
            if (OperationMode.Mode == Mode.Cloud)
            {
                CloudFolderNotificationService.RemoveNotifier(WebStorageSessionId);
            }
        }

        /// <summary>
        /// Reads back, by the same names, the values GetObjectData writes. The session value must
        /// be the concrete Session class, or the cast throws InvalidCastException.
        /// m_skipNotification, m_isSystemManager and the other fields not written there come back
        /// at their defaults.
        /// </summary>
        protected WARepository(SerializationInfo info, StreamingContext context)
        {
            m_session = (Obnevio.RepositoryAccess.Session)info.GetValue("Session", typeof(Obnevio.RepositoryAccess.Session));
            m_repoReg = (RepositoryRegistration)info.GetValue("RepositoryRegistration", typeof(RepositoryRegistration));
            ASPSessionID = (string)info.GetValue("SessionID", typeof(string));
            WebStorageSessionId = (string)info.GetValue("WebStorageSessionID", typeof(string));
            InstanceGuid = (Guid)info.GetValue("InstanceGuid", typeof(Guid));
            m_displayName = (string)info.GetValue("DisplayName", typeof(string));
            PluginSecurityToken = (string)info.GetValue("PluginSecurityToken", typeof(string));
            // A missing "ReleasedConnectionReference" value makes GetValue throw; the exception is
            // logged and the property stays false.
            try
            {
                ReleasedConnectionReference = (bool)info.GetValue("ReleasedConnectionReference", typeof(bool));
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
            int sessionLogLevel = (int)info.GetValue("SessionLogLevel", typeof(int));
            // Session tracing is turned back on only for a positive stored level and only when it
            // is not already on for this ASP session id.
            if (sessionLogLevel > 0 && !Logger.IsSessionTracingEnabled(ASPSessionID))
            {
                Logger.EnableSessionTracing(ASPSessionID, (Logger.LogLevel)sessionLogLevel, this);
            }
            if (m_session != null && m_session.IsAuthenticated)
            {
                m_session.KeepAlive = true;
            }
            // Name comes from the registration just read, or is "" when that is null.
            WebAccessSessionInfo.CacheRepositoryForSessionId(ASPSessionID, Name);
            m_services = new WARepositoryServices();
        }

        /// <summary>
        /// The names written here must match those read in the serialization constructor. The
        /// session log level comes from the Logger, so tracing carries over to the rebuilt
        /// instance.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Session", m_session != null ? m_session : null);
            info.AddValue("RepositoryRegistration", m_repoReg != null ? m_repoReg : null);
            info.AddValue("SessionID", ASPSessionID);
            info.AddValue("WebStorageSessionID", WebStorageSessionId);
            info.AddValue("InstanceGuid", InstanceGuid);
            info.AddValue("DisplayName", m_displayName);
            info.AddValue("PluginSecurityToken", PluginSecurityToken);
            info.AddValue("ReleasedConnectionReference", ReleasedConnectionReference);
            info.AddValue("SessionLogLevel", Logger.GetSessionLogLevel(ASPSessionID));
        }

        public string ASPSessionID { get; private set; }

        /// <summary>
        /// Created on first access; keys compare case-insensitively under the invariant culture.
        /// </summary>
        public ConcurrentDictionary<string, string> UserSettingsChangeDictionary
        {
            get
            {
                if (userSettingsChangeDictionary == null)
                {
                    userSettingsChangeDictionary = new ConcurrentDictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                }
                return userSettingsChangeDictionary;
            }
        }

        public string SafeSessionID
        {
            get { return StringUtil.SafeSessionId(ASPSessionID); }
        }

        /// <summary>
        /// Decided only in cloud mode and only when the current claims carry an account id;
        /// otherwise the field stays -1, the result is false and the next call checks again. Once 0
        /// or 1 is stored, the feature flag is not read again for this instance.
        /// </summary>
        public bool ElasticSearchEnabled
        {
            get
            {
                if (m_elasticSearchEnabled == -1 && OperationMode.Mode == Mode.Cloud)
                {
                    string accountId = ClaimsReader.GetCurrentClaims().AccountId;
                    if (!string.IsNullOrEmpty(accountId))
                    {
                        IFeatureFlags featureFlags = FeatureFlagsManager.GetFeatureFlags(accountId);
                        m_elasticSearchEnabled = featureFlags.EnableElasticSearch ? 1 : 0;
                    }
                }
                return m_elasticSearchEnabled == 1;
            }
        }

        public string PluginSecurityToken { get; private set; }

        public bool ReleasedConnectionReference { get; set; }

        public Guid InstanceGuid { get; private set; }

        public RepositoryRegistration RepoReg
        {
            get { return m_repoReg; }
        }

        /// <summary>
        /// Chooses, in order: the local in-process notifier, a dummy when notifications are
        /// skipped, or the distributed folder-change service for WebStorageSessionId through the
        /// shared static client.
        /// </summary>
        public IFolderChange FolderChangeNotifier
        {
            get
            {
                if (folderChangeNotifier != null)
                {
                    return folderChangeNotifier;
                }
                if (m_skipNotification)
                {
                    return new DummyFolderChangeNotifier();
                }
                if (folderChangeClient == null)
                {
                    folderChangeClient = new DistributedClient();
                }
                return folderChangeClient.GetFolderChangeService(WebStorageSessionId);
            }
        }

        public SettingsCache SettingsCache
        {
            get { return RepositoryCacheManager.GetSettingsCache(this); }
        }

        /// <summary>
        /// Reads the attribute from the user settings held in the settings cache.
        /// </summary>
        public string GetTrusteeAttribute(string attributeName)
        {
            return SettingsCache.GetUserSettings(this, true).GetUserAttribute(attributeName, false);
        }

        /// <summary>
        /// Returns "" when there is no registration, so keys built from Name, such as
        /// "BadFieldValues/", still form.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_repoReg != null)
                {
                    return m_repoReg.Name;
                }
                return "";
            }
        }

        public ITrusteeInfo TrusteeInfo
        {
            get { return RepositoryCacheManager.GetTrusteeInfo(this); }
        }

        public IUserInfo LFUserInfo
        {
            get { return RepositoryCacheManager.GetLFUserInfo(this); }
        }

        public string[] UserGroups
        {
            get { return RepositoryCacheManager.GetGroups(this); }
        }

        /// <summary>
        /// Converts the Windows SID to the repository's SID type and then looks up the same cache
        /// as the overload below.
        /// </summary>
        public string GetAccountName(SecurityIdentifier sid)
        {
            return RepositoryCacheManager.GetAccountName(this, LFSecurityIdentifier.ToLFSid(sid));
        }

        public string GetAccountName(LFSecurityIdentifier sid)
        {
            return RepositoryCacheManager.GetAccountName(this, sid);
        }

        public Server Server
        {
            get { return RepositoryCacheManager.GetServer(this); }
        }

        /// <summary>
        /// Checks only for null, unlike the Session getter, which also requires the session to be
        /// connected.
        /// </summary>
        public bool IsNullSession()
        {
            return m_session == null;
        }

        /// <summary>
        /// Reads the separators once per instance; they are not serialized, so they are read again
        /// after deserialization.
        /// </summary>
        private void InitNumberSeparators()
        {
            if (m_numberSeparators == null)
            {
                m_numberSeparators = Culture.GetLocaleNumberSeparators(this);
            }
        }

        public string SessionLocaleDecimalSeparator
        {
            get
            {
                InitNumberSeparators();
                return m_numberSeparators.DecimalSeparator;
            }
        }

        public string SessionLocaleThousandsSeparator
        {
            get
            {
                InitNumberSeparators();
                return m_numberSeparators.ThousandsSeparator;
            }
        }

        public bool HasWatermarks
        {
            get { return RepositoryCacheManager.GetHasWatermarks(this); }
        }

        public bool HasRM
        {
            get { return RepositoryCacheManager.GetHasRM(this); }
        }

        public bool HasDigitalSignatures
        {
            get { return RepositoryCacheManager.GetHasDigitalSignatures(this); }
        }

        /// <summary>
        /// Passes through to Session, so reading throws when the session is not connected, and
        /// writing is allowed only while no session is set.
        /// </summary>
        public ISession SessionAdapter
        {
            get { return Session; }
            set { Session = value; }
        }

        /// <summary>
        /// Both storage views are keyed by WebStorageSessionId, so their contents follow that id
        /// when the Session setter changes it.
        /// </summary>
        public IStateServer WebStorage
        {
            get { return StorageCenterHelper.GetWebStorage(WebStorageSessionId); }
        }

        public IStateServer LegacyWebStorage
        {
            get { return StorageCenterHelper.GetLegacyWebStorage(WebStorageSessionId); }
        }

        /// <summary>
        /// Used when building the in-process FolderChangeNotifier in the constructor and in the
        /// Session setter.
        /// </summary>
        public IWebStorageQueue<LongPollMessage> GetLongPollMessageQueue()
        {
            return StorageCenterHelper.GetLegacyWebStorage(WebStorageSessionId).GetLongPollMessageQueue();
        }

        /// <summary>
        /// Pings both ids, since storage is kept under WebStorageSessionId and under the ASP
        /// session id.
        /// </summary>
        public void PingWebStorage()
        {
            WebStorageUtil.PingSession(WebStorageSessionId);
            WebStorageUtil.PingSession(ASPSessionID);
        }

        public string WebStorageSessionId { get; private set; }

        /// <summary>
        /// Stores the current session in global storage so it can be found by repository name and
        /// by the hash of the session key taken from the shared auth cookie. It returns early when
        /// there is no HTTP context or the cookie is missing or empty.
        /// </summary>
        public void CacheSession(HttpContext context)
        {
            try
            {
                if (context == null)
                {
                    Logger.LogMessage(Logger.LogLevel.Debug, "No Http context, not saving session info.");
                    return;
                }
                HttpCookie authCookie = context.Request.Cookies["WAACSAuthShared"];
                if (authCookie == null || string.IsNullOrEmpty(authCookie.Value))
                {
                    Logger.LogMessage(Logger.LogLevel.Debug, "No WAACSAuthShared cookie, not saving session info.");
                    return;
                }
                IStateServer globalStorage = StorageCenterHelper.GetGlobalWebStorage();
                string sessionKey = StringUtil.ExtractSessionKeyFromWAACSAuthSharedCookie(authCookie.Value);
                // The key is "rasession/" + lowercased Name + "/" + lowercased SHA hash of the
                // session key; for a repository "Docs" whose key hashes to "AB12..." it is
                // "rasession/docs/ab12...".
                globalStorage.GetStorage<ISession>("rasession/" + Name.ToLower() + "/" + StringUtil.GenerateSHAHash(sessionKey).ToLower(), WebStorageTech.Default, WebStorageType.Session).Write(m_session);
            }
            catch (LicenseException ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        /// <summary>
        /// Reading throws ConnectionException, named after the repository, when there is no session
        /// or it is disconnected.
        /// </summary>
        public ISession Session
        {
            get
            {
                if (m_session == null || !m_session.IsConnected)
                {
                    throw new ConnectionException(Name);
                }
                return m_session;
            }
            // Allowed only while no session is set, for example after TerminateConnection;
            // otherwise it throws InvalidOperationException. WebStorageSessionId switches to the
            // session guid, so data written to web storage under the earlier id is not found under
            // the new one.
            internal set
            {
                if (m_session != null)
                {
                    throw new InvalidOperationException();
                }
                m_session = value;
                m_localeCalendarType = string.Empty;
                WebStorageSessionId = m_session.Guid.ToString();
                if (WebStorageUtil.GetWebStorageMode() == WebStorageMode.InProc && !m_skipNotification)
                {
                    folderChangeNotifier = new FolderChangeNotifier(new NotificationManager(m_session), ASPSessionID, GetLongPollMessageQueue());
                }
            }
        }

        /// <summary>
        /// Same test as the Session getter, for callers that only need the exception.
        /// </summary>
        public void CheckConnected()
        {
            if (m_session == null || !m_session.IsConnected)
            {
                throw new ConnectionException(Name);
            }
        }

        /// <summary>
        /// Compares session guids; false when either side is null, including when this instance has
        /// no session.
        /// </summary>
        public bool MatchingSession(ISession otherSession)
        {
            if (m_session == null || otherSession == null)
            {
                return false;
            }
            return m_session.Guid == otherSession.Guid;
        }

        /// <summary>
        /// Copies the session by a BinaryFormatter round trip through memory. Serialization goes
        /// through the Session getter, which throws ConnectionException when disconnected. Only a
        /// SerializationException is caught: it is logged and null is returned.
        /// </summary>
        internal ISession CloneSession()
        {
            ISession clone = null;
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, Session);
                    stream.Seek(0L, SeekOrigin.Begin);
                    // The binder is created and initialized once, then reused by every later
                    // clone.
                    if (m_sessionBinder == null)
                    {
                        m_sessionBinder = new ValidSerializationBinder();
                        m_sessionBinder.Initialize();
                        formatter.Binder = m_sessionBinder;
                    }
                    else
                    {
                        formatter.Binder = m_sessionBinder;
                    }
                    clone = (ISession)formatter.Deserialize(stream);
                }
            }
            catch (SerializationException ex)
            {
                Logger.LogImportantException(ex);
            }
            return clone;
        }

        public bool IsSystemManager
        {
            get { return m_isSystemManager; }
            internal set { m_isSystemManager = value; }
        }

        /// <summary>
        /// GetOrAdd builds a fresh manager when the entry is absent, for example after Destroy
        /// removed it or after deserialization in a process that never held one.
        /// </summary>
        public RepositoryCacheManager RepositoryCacheManager
        {
            get
            {
                return globalRepositoryCacheMap.GetOrAdd(InstanceGuid, unused => new RepositoryCacheManager(this));
            }
        }

        /// <summary>
        /// Iterates over a snapshot of the keys, so managers added or removed meanwhile do not
        /// disturb the loop. A manager removed after the snapshot is skipped by TryGetValue, and an
        /// exception from one manager is logged without stopping the rest.
        /// </summary>
        public static void TrimCache(TimeSpan maxAge)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            foreach (Guid key in globalRepositoryCacheMap.Keys.ToArray())
            {
                RepositoryCacheManager cacheManager;
                if (globalRepositoryCacheMap.TryGetValue(key, out cacheManager) && cacheManager != null)
                {
                    try
                    {
                        cacheManager.TrimCache(maxAge);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogImportantException(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Removes and clears every manager whose SessionID equals the given id, so one ASP session
        /// with several repository instances loses all of them. Like TrimCache, it works on a
        /// snapshot of the keys.
        /// </summary>
        public static void DeleteSessionCache(string sessionID)
        {
            foreach (Guid key in globalRepositoryCacheMap.Keys.ToArray())
            {
                RepositoryCacheManager cacheManager;
                if (globalRepositoryCacheMap.TryGetValue(key, out cacheManager) && cacheManager.SessionID == sessionID)
                {
                    globalRepositoryCacheMap.TryRemove(key, out cacheManager);
                    if (cacheManager != null)
                    {
                        try
                        {
                            cacheManager.Clear(true);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogImportantException(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the shared cache manager, then closes open entries, clears the folder,
        /// recycle-bin and search listings and the search cache, and closes the DocuSign proxy.
        /// Steps after the first each log their own failure and continue. Reading OpenEntries
        /// creates it if it is absent.
        /// </summary>
        internal void ClearCache(bool disposing = true)
        {
            RepositoryCacheManager.Clear(disposing);
            try
            {
                OpenEntries.CloseAll();
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
            // Only the in-memory reference is dropped here; the next ActiveFolderListing read
            // looks the listing up in web storage again.
            if (m_ActiveFolderListing != null)
            {
                try
                {
                    using (new LockWrapper(ActiveFolderListingLock))
                    {
                        m_ActiveFolderListing.Clear();
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                m_ActiveFolderListing = null;
            }
            if (m_ActiveRecycleBinListing != null)
            {
                try
                {
                    m_ActiveRecycleBinListing.Clear();
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                m_ActiveRecycleBinListing = null;
            }
            if (m_ActiveSearchListing != null)
            {
                try
                {
                    m_ActiveSearchListing.Clear();
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                m_ActiveSearchListing = null;
            }
            if (m_SearchCache != null)
            {
                try
                {
                    m_SearchCache.DisposeAll();
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
                m_SearchCache = null;
            }
            try
            {
                ClearDocuSignProxy();
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }

        /// <summary>
        /// A null array is ignored; each id is passed to OpenEntries.Refresh in order.
        /// </summary>
        public void RefreshCachedEntriesIfOpened(int[] id)
        {
            if (id != null)
            {
                for (int i = 0; i < id.Length; i++)
                {
                    OpenEntries.Refresh(id[i]);
                }
            }
        }

        /// <summary>
        /// The field is cleared before Close, so Session throws from then on even if Close fails,
        /// and the internal setter may assign a new session. The preload worker is stopped before
        /// the session closes. Returns true only when a session was there to close.
        /// </summary>
        internal bool TerminateConnection()
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "TerminateConnection");
            ISession session = m_session;
            m_session = null;
            m_localeCalendarType = string.Empty;
            if (session != null)
            {
                AbortPreloadThread();
                session.Close();
                return true;
            }
            return false;
        }

        public bool HasPrivilege(Privileges p)
        {
            return RepositoryCacheManager.HasPrivilege(p, this);
        }

        /// <summary>
        /// Cached once non-empty. The repository's "DisplayName" option is read only when the
        /// server version number is at least 1000; if the version is lower or the option is empty,
        /// Name is used. If Name is also "", the lookup repeats on every call. Reaching
        /// SessionAdapter throws when disconnected.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(m_displayName))
                {
                    if (SessionAdapter.ServerVersionNumber < 1000 || string.IsNullOrEmpty(m_displayName = RepositoryOptions["DisplayName"]))
                    {
                        m_displayName = Name;
                    }
                }
                return m_displayName;
            }
        }

        /// <summary>
        /// Read once from the connected session's repository; it is not serialized, so it is read
        /// again after deserialization.
        /// </summary>
        public Guid Guid
        {
            get
            {
                if (m_repoGuid == Guid.Empty)
                {
                    m_repoGuid = Session.Repository.Uuid;
                }
                return m_repoGuid;
            }
        }

        public IRepositoryOptions RepositoryOptions
        {
            get { return RepositoryCacheManager.GetRepositoryOptions(this); }
        }

        public DigitalSignatureCache SignatureCache
        {
            get { return RepositoryCacheManager.SignatureCache; }
        }

        public SignatureImageCache SignatureImageCache
        {
            get { return RepositoryCacheManager.SignatureImageCache; }
        }

        public VolumeCache VolumeCache
        {
            get { return RepositoryCacheManager.VolumeCache; }
        }

        public void ResetVolumeCache()
        {
            RepositoryCacheManager.ResetVolumeCache();
        }

        public VersionHistoryCache VersionHistoryCache
        {
            get { return RepositoryCacheManager.VersionHistoryCache; }
        }

        public VersioningManager VersioningManager
        {
            get { return RepositoryCacheManager.VersioningManager; }
        }

        /// <summary>
        /// Checks cache expiration before handing out the field cache, so callers see a refreshed
        /// cache when it has expired.
        /// </summary>
        public FieldCache FieldCache
        {
            get
            {
                RepositoryCacheManager.CheckCacheExpiration(this, false);
                return RepositoryCacheManager.FieldCache;
            }
        }

        public CustomFormats CustomFormatCache
        {
            get { return RepositoryCacheManager.CustomFormatCache; }
        }

        /// <summary>
        /// Same expiration check as FieldCache before returning the tag cache.
        /// </summary>
        public TagCache TagCache
        {
            get
            {
                RepositoryCacheManager.CheckCacheExpiration(this, false);
                return RepositoryCacheManager.TagCache;
            }
        }

        public List<LinkDefinition> LinkDefinitions
        {
            get { return RepositoryCacheManager.GetLinkDefinitions(this); }
        }

        public List<EntryLinkTypeInfo> LinkTypes
        {
            get { return RepositoryCacheManager.GetLinkTypes(this); }
        }

        public List<TagInfo> AuthorizedTags
        {
            get { return RepositoryCacheManager.GetAuthorizedTags(this); }
        }

        public Dictionary<string, PropertyCollection> TagProperties
        {
            get { return RepositoryCacheManager.GetTagProperties(this); }
        }

        public Dictionary<string, PropertyCollection> TemplateProperties
        {
            get { return RepositoryCacheManager.GetTemplateProperties(this); }
        }

        public Dictionary<string, PropertyCollection> FieldProperties
        {
            get { return RepositoryCacheManager.GetFieldProperties(this); }
        }

        public TagWatermarkCollection GetDocumentTagWatermarks(DocumentInfo doc)
        {
            return RepositoryCacheManager.GetDocumentTagWatermarks(doc);
        }

        public void ClearTagWatermarkCache()
        {
            RepositoryCacheManager.ClearTagWatermarkCache();
        }

        public void ClearAuthorizedTags()
        {
            RepositoryCacheManager.ClearAuthorizedTags();
        }

        public void ClearTagProperties()
        {
            RepositoryCacheManager.ClearTagProperties();
        }

        public void ClearTemplateProperties()
        {
            RepositoryCacheManager.ClearTemplateProperties();
        }

        public void ClearFieldProperties()
        {
            RepositoryCacheManager.ClearFieldProperties();
        }

        public WordLocationCache WordLocationCache
        {
            get { return RepositoryCacheManager.WordLocationCache; }
        }

        /// <summary>
        /// Created on first use; it is not serialized, so it is rebuilt after deserialization.
        /// </summary>
        public NewColumnDisplayManager NewColumnDisplayManager
        {
            get
            {
                if (m_newColumnDisplayManager == null)
                {
                    m_newColumnDisplayManager = new NewColumnDisplayManager(this);
                }
                return m_newColumnDisplayManager;
            }
        }

        /// <summary>
        /// Created on first use, including by ClearCache and RefreshCachedEntriesIfOpened.
        /// </summary>
        public OpenEntries OpenEntries
        {
            get
            {
                if (m_OpenEntries == null)
                {
                    m_OpenEntries = new OpenEntries(this);
                }
                return m_OpenEntries;
            }
        }

        public PageCache PageCache
        {
            get { return RepositoryCacheManager.GetPageCache(this); }
        }

        /// <summary>
        /// Under its own lock, the first access reads the listing from session web storage under
        /// "ActiveFolderListing/&lt;InstanceGuid&gt;", creating and storing a new one when none is
        /// there. Later accesses write the in-memory listing back under that key. The
        /// back-reference m_repo is set on every call, including for a listing just read from
        /// storage.
        /// </summary>
        public ActiveFolderListing ActiveFolderListing
        {
            get
            {
                string key = "ActiveFolderListing/" + InstanceGuid.ToString();
                using (new LockWrapper(ActiveFolderListingLock))
                {
                    IStateServer storage = WebStorage;
                    if (m_ActiveFolderListing == null)
                    {
                        IPersistedObject<ActiveFolderListing> persisted = storage.GetPersistedObject<ActiveFolderListing>(key, WebStorageTech.Default, WebStorageType.Session);
                        if (persisted.Value == null)
                        {
                            persisted.Value = new ActiveFolderListing(this);
                        }
                        m_ActiveFolderListing = persisted.Value;
                    }
                    else
                    {
                        storage.AddPersistedObject<ActiveFolderListing>(key, m_ActiveFolderListing, WebStorageTech.Default, WebStorageType.Session);
                    }
                    m_ActiveFolderListing.m_repo = this;
                    return m_ActiveFolderListing;
                }
            }
        }

        /// <summary>
        /// Same load-or-store pattern as ActiveFolderListing, under ActiveRecycleBinListingLock
        /// with the key "ActiveRecycleBinListing/&lt;InstanceGuid&gt;".
        /// </summary>
        public ActiveRecycleBinListing ActiveRecycleBinListing
        {
            get
            {
                string key = "ActiveRecycleBinListing/" + InstanceGuid.ToString();
                using (new LockWrapper(ActiveRecycleBinListingLock))
                {
                    IStateServer storage = WebStorage;
                    if (m_ActiveRecycleBinListing == null)
                    {
                        IPersistedObject<ActiveRecycleBinListing> persisted = storage.GetPersistedObject<ActiveRecycleBinListing>(key, WebStorageTech.Default, WebStorageType.Session);
                        if (persisted.Value == null)
                        {
                            persisted.Value = new ActiveRecycleBinListing(this);
                        }
                        m_ActiveRecycleBinListing = persisted.Value;
                    }
                    else
                    {
                        storage.AddPersistedObject<ActiveRecycleBinListing>(key, m_ActiveRecycleBinListing, WebStorageTech.Default, WebStorageType.Session);
                    }
                    m_ActiveRecycleBinListing.m_repo = this;
                    return m_ActiveRecycleBinListing;
                }
            }
        }

        /// <summary>
        /// Same load-or-store pattern, under ActiveSearchListingLock with the key
        /// "ActiveSearchListing/&lt;InstanceGuid&gt;".
        /// </summary>
        public ActiveSearchListing ActiveSearchListing
        {
            get
            {
                string key = "ActiveSearchListing/" + InstanceGuid.ToString();
                using (new LockWrapper(ActiveSearchListingLock))
                {
                    IStateServer storage = WebStorage;
                    if (m_ActiveSearchListing == null)
                    {
                        IPersistedObject<ActiveSearchListing> persisted = storage.GetPersistedObject<ActiveSearchListing>(key, WebStorageTech.Default, WebStorageType.Session);
                        if (persisted.Value == null)
                        {
                            persisted.Value = new ActiveSearchListing(this);
                        }
                        m_ActiveSearchListing = persisted.Value;
                    }
                    else
                    {
                        storage.AddPersistedObject<ActiveSearchListing>(key, m_ActiveSearchListing, WebStorageTech.Default, WebStorageType.Session);
                    }
                    m_ActiveSearchListing.m_repo = this;
                    return m_ActiveSearchListing;
                }
            }
        }

        /// <summary>
        /// Same load-or-store pattern, under ActiveRecordsListingLock with the key
        /// "ActiveRecordsListing/&lt;InstanceGuid&gt;".
        /// </summary>
        public ActiveRecordsListing ActiveRecordsListing
        {
            get
            {
                string key = "ActiveRecordsListing/" + InstanceGuid.ToString();
                using (new LockWrapper(ActiveRecordsListingLock))
                {
                    IStateServer storage = WebStorage;
                    if (m_ActiveRecordsListing == null)
                    {
                        IPersistedObject<ActiveRecordsListing> persisted = storage.GetPersistedObject<ActiveRecordsListing>(key, WebStorageTech.Default, WebStorageType.Session);
                        if (persisted.Value == null)
                        {
                            persisted.Value = new ActiveRecordsListing(this);
                        }
                        m_ActiveRecordsListing = persisted.Value;
                    }
                    else
                    {
                        storage.AddPersistedObject<ActiveRecordsListing>(key, m_ActiveRecordsListing, WebStorageTech.Default, WebStorageType.Session);
                    }
                    m_ActiveRecordsListing.m_repo = this;
                    return m_ActiveRecordsListing;
                }
            }
        }

        /// <summary>
        /// Same load-or-store pattern, under ActiveFileShareListingLock with the key
        /// "ActiveFileShareListing/&lt;InstanceGuid&gt;".
        /// </summary>
        public ActiveFileShareListing ActiveFileShareListing
        {
            get
            {
                string key = "ActiveFileShareListing/" + InstanceGuid.ToString();
                using (new LockWrapper(ActiveFileShareListingLock))
                {
                    IStateServer storage = WebStorage;
                    if (m_ActiveFileShareListing == null)
                    {
                        IPersistedObject<ActiveFileShareListing> persisted = storage.GetPersistedObject<ActiveFileShareListing>(key, WebStorageTech.Default, WebStorageType.Session);
                        if (persisted.Value == null)
                        {
                            persisted.Value = new ActiveFileShareListing(this);
                        }
                        m_ActiveFileShareListing = persisted.Value;
                    }
                    else
                    {
                        storage.AddPersistedObject<ActiveFileShareListing>(key, m_ActiveFileShareListing, WebStorageTech.Default, WebStorageType.Session);
                    }
                    m_ActiveFileShareListing.m_repo = this;
                    return m_ActiveFileShareListing;
                }
            }
        }

        /// <summary>
        /// In cloud mode the proxy is tied to the account id from the current claims and throws a
        /// localized error when there is none. Credentials come from a DynamoDB table whose name is
        /// read from the "DocuSignTableName" app setting.
        /// </summary>
        private DSProxy MakeCloudProxy()
        {
            string accountId = ClaimsReader.GetCurrentClaims().AccountId;
            if (string.IsNullOrEmpty(accountId))
            {
                throw new Exception(StringTable.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS"));
            }
            IAmazonDynamoDB dynamoClient = WebStorageUtil.GetDynamoDBClient(WebStorageUtil.GetDynamoDBConfigSettings());
            string tableName = ConfigurationManager.AppSettings["DocuSignTableName"];
            return DSProxy.GetProxy(Name, accountId, dynamoClient, tableName);
        }

        /// <summary>
        /// Holds both InstanceGuid and Name, so each instance keeps its own proxy in session
        /// storage.
        /// </summary>
        private string DocuSignProxyKey
        {
            get { return "DSProxy/" + InstanceGuid.ToString() + "/" + Name; }
        }

        /// <summary>
        /// Returns the proxy cached in session storage, or builds one: the cloud variant or the one
        /// by repository name, throwing when neither yields credentials. SOBOUserName and SOBOEmail
        /// come from the user's settings when CheckDSUserAttributes accepts them for the trustee
        /// SID; otherwise both are set to "". EnsureConnection runs on every call, for cached and
        /// new proxies alike.
        /// </summary>
        public DSProxy DocuSignProxy
        {
            get
            {
                IStorageCell<DSProxy> cell = WebStorage.GetStorage<DSProxy>(DocuSignProxyKey, WebStorageTech.Default, WebStorageType.Session);
                DSProxy proxy = cell.Read();
                if (proxy == null)
                {
                    if (OperationMode.Mode == Mode.Cloud)
                    {
                        proxy = MakeCloudProxy();
                    }
                    else
                    {
                        proxy = DSProxy.GetProxy(Name);
                    }
                    if (proxy == null)
                    {
                        throw new Exception("No valid DocuSign API credentials found");
                    }
                    WAUserSettings userSettings = SettingsCache.GetUserSettings(this, true);
                    if (DocuSignIntegrationUtil.CheckDSUserAttributes(userSettings, TrusteeInfo.Sid.ToString()))
                    {
                        proxy.SOBOUserName = userSettings.DocuSignUserName;
                        proxy.SOBOEmail = userSettings.DocuSignEmail;
                    }
                    else
                    {
                        proxy.SOBOUserName = "";
                        proxy.SOBOEmail = "";
                    }
                    cell.Write(proxy);
                }
                proxy.EnsureConnection();
                return proxy;
            }
        }

        /// <summary>
        /// Closes the cached proxy and writes null, so the next DocuSignProxy read builds a fresh
        /// one; does nothing when none is cached.
        /// </summary>
        public void ClearDocuSignProxy()
        {
            IStorageCell<DSProxy> cell = WebStorage.GetStorage<DSProxy>(DocuSignProxyKey, WebStorageTech.Default, WebStorageType.Session);
            DSProxy proxy = cell.Read();
            if (proxy != null)
            {
                proxy.CloseConnection();
                cell.Write(null);
            }
        }

        /// <summary>
        /// A per-instance dictionary in session storage, under "DSSendStatus/&lt;InstanceGuid&gt;".
        /// </summary>
        public IDictionary<string, DocuSignTaskStatus> DSSendStatus
        {
            get
            {
                string key = "DSSendStatus/" + InstanceGuid.ToString();
                return WebStorage.GetDictionary<DocuSignTaskStatus>(key, true, WebStorageTech.Default, WebStorageType.Session);
            }
        }

        /// <summary>
        /// Empties the same dictionary that DSSendStatus returns rather than removing it.
        /// </summary>
        public void ClearDSSendStatus()
        {
            string key = "DSSendStatus/" + InstanceGuid.ToString();
            WebStorage.GetDictionary<DocuSignTaskStatus>(key, true, WebStorageTech.Default, WebStorageType.Session).Clear();
        }

        public SingleEntryListingCache SingleEntryListingCache
        {
            get { return RepositoryCacheManager.SingleEntryListingCache; }
        }

        /// <summary>
        /// Kept on this instance rather than in the cache manager; ClearCache disposes its contents
        /// and drops it.
        /// </summary>
        public SearchCache SearchCache
        {
            get
            {
                if (m_SearchCache == null)
                {
                    m_SearchCache = new SearchCache(this);
                }
                return m_SearchCache;
            }
        }

        public BreadcrumbCache BreadcrumbCache
        {
            get { return RepositoryCacheManager.BreadcrumbCache; }
        }

        public WXGroupWatermarks WXGroupWatermarks
        {
            get { return RepositoryCacheManager.WXGroupWatermarks; }
        }

        public WAImageCache DocumentImageCache
        {
            get { return RepositoryCacheManager.DocumentImageCache; }
        }

        public BitmapCache BitmapCache
        {
            get { return RepositoryCacheManager.BitmapCache; }
        }

        public BusinessProcessPermissionCache BusinessProcessPermissionCache
        {
            get { return RepositoryCacheManager.GetBusinessProcessPermissionCache(this); }
        }

        public BusinessProcessCache BusinessProcessCache
        {
            get { return RepositoryCacheManager.GetBusinessProcessCache(this); }
        }

        public OcrManager OcrManager
        {
            get { return RepositoryCacheManager.GetOcrManager(this); }
        }

        /// <summary>
        /// Created on first use; it is not written by GetObjectData, so it is rebuilt after
        /// deserialization.
        /// </summary>
        public AccessRightsChanges AccessRightsChanges
        {
            get { return m_accessRightsChanges ?? (m_accessRightsChanges = new AccessRightsChanges(this)); }
        }
        private AccessRightsChanges m_accessRightsChanges;

        /// <summary>
        /// Loads all audit reasons once, with a double-checked flag under AuditReasonLock, and
        /// groups them by event type. For pairs (3,A), (5,A), (7,B) this gives A:[3,5] and B:[7]; a
        /// query for a type with no reasons returns a new empty list. Each reason is built from its
        /// id and refreshed as it is added.
        /// </summary>
        public IEnumerable<AuditReason> GetAuditReasons(AuditEventType eventType)
        {
            if (!InitializedAuditReasons)
            {
                using (new LockWrapper(AuditReasonLock))
                {
                    if (!InitializedAuditReasons)
                    {
                        Dictionary<AuditEventType, List<AuditReason>> reasons = new Dictionary<AuditEventType, List<AuditReason>>();
                        try
                        {
                            foreach (Tuple<int, AuditEventType> reasonInfo in Session.GetAuditReasons())
                            {
                                if (!reasons.ContainsKey(reasonInfo.Item2))
                                {
                                    reasons[reasonInfo.Item2] = new List<AuditReason>();
                                }
                                AuditReason reason = new AuditReason(reasonInfo.Item1, Session);
                                reason.Refresh(false);
                                reasons[reasonInfo.Item2].Add(reason);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogImportantException(ex);
                        }
                        AuditReasons = reasons;
                        InitializedAuditReasons = true;
                    }
                }
            }
            if (!AuditReasons.ContainsKey(eventType))
            {
                return new List<AuditReason>();
            }
            return AuditReasons[eventType];
        }

        /// <summary>
        /// Created on first use; it is not written by GetObjectData, so it is rebuilt after
        /// deserialization.
        /// </summary>
        public MetadataServiceManager MetadataServiceManager
        {
            get
            {
                if (m_metadataServiceManager == null)
                {
                    m_metadataServiceManager = new MetadataServiceManager();
                }
                return m_metadataServiceManager;
            }
        }

        public FolderSuggestionManager FolderSuggestionManager
        {
            get { return RepositoryCacheManager.FolderSuggestionManager; }
        }

        public List<ClassificationLevelInfo> ClassificationLevels
        {
            get { return RepositoryCacheManager.GetClassificationLevels(this); }
        }

        public string ClaimsEmailAddress
        {
            get { return m_claimsEmailAddress; }
            set { m_claimsEmailAddress = value; }
        }

        /// <summary>
        /// Returns null when nothing is stored, otherwise an array copy of the stored list. The key
        /// uses Name, so it is shared by instances of the same repository within one storage
        /// session.
        /// </summary>
        public BadFieldValueInfo[] GetBadFieldValues()
        {
            List<BadFieldValueInfo> badValues = WebStorage.GetStorage<List<BadFieldValueInfo>>("BadFieldValues/" + Name, WebStorageTech.Default, WebStorageType.Session).Read();
            if (badValues != null)
            {
                return badValues.ToArray();
            }
            return null;
        }

        public void ClearBadFieldValues()
        {
            SetBadFieldValues(null);
        }

        /// <summary>
        /// A null entry writes null, which clears the stored list. The list is created only when
        /// the first value passes the error-code filter, so when every value is filtered out, or
        /// there are none, null is written and GetBadFieldValues returns null.
        /// </summary>
        public void SetBadFieldValues(EntryInfo entry)
        {
            List<BadFieldValueInfo> badValues = null;
            if (entry != null)
            {
                ReadOnlyCollection<BadFieldValue> entryBadValues = entry.GetBadFieldValues();
                if (entryBadValues != null)
                {
                    foreach (BadFieldValue badValue in entryBadValues)
                    {
                        if (badValue.ErrorCode != 9054)
                        {
                            if (badValues == null)
                            {
                                badValues = new List<BadFieldValueInfo>();
                            }
                            string fieldName = badValue.ObjectName;
                            // The field id comes from FieldCache, which first checks cache
                            // expiration.
                            int fieldId = FieldCache.GetFieldId(this, fieldName);
                            badValues.Add(new BadFieldValueInfo(entry.Id, badValue.ErrorCode, badValue.Message, fieldName, fieldId));
                        }
                    }
                }
            }
            WebStorage.GetStorage<List<BadFieldValueInfo>>("BadFieldValues/" + Name, WebStorageTech.Default, WebStorageType.Session).Write(badValues);
        }

        /// <summary>
        /// Starts at most one preload worker per instance: once m_preloadWorker is set, later calls
        /// return early, even after AbortPreloadThread, which leaves the field as it is. The timer
        /// calls Preload after initialDelayMS and is given a zero period; failures are logged.
        /// </summary>
        public void LaunchPreloadThread(int initialDelayMS)
        {
            try
            {
                if (m_preloadWorker != null)
                {
                    return;
                }
                m_preloadWorker = new RepositoryPreloadThread(this);
                new TimerWrapper(unused => m_preloadWorker.Preload(), null, TimeSpan.FromMilliseconds(initialDelayMS), TimeSpan.FromMilliseconds(0), "PreloadTimer", "");
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
        }

        /// <summary>
        /// Does nothing when no worker was started.
        /// </summary>
        public void AbortPreloadThread()
        {
            if (m_preloadWorker != null)
            {
                m_preloadWorker.Abort();
            }
        }

        internal StreamingFileManager StreamingFileManager
        {
            get { return RepositoryCacheManager.StreamingFileManager; }
        }

        public Dictionary<string, string> Domains
        {
            get { return RepositoryCacheManager.GetDomains(this); }
        }

        public UserAreaInfo StarredEntries
        {
            get { return RepositoryCacheManager.GetStarredEntries(this); }
        }

        public UserAreaInfo RecentDocuments
        {
            get { return RepositoryCacheManager.GetRecentDocuments(this); }
        }

        public UserAreaInfo RecentFolders
        {
            get { return RepositoryCacheManager.GetRecentFolders(this); }
        }

        /// <summary>
        /// Created on first use; it is not written by GetObjectData, so it is rebuilt after
        /// deserialization.
        /// </summary>
        public RecentEntryBuffer RecentEntryBuffer
        {
            get
            {
                if (m_RecentEntryBuffer == null)
                {
                    m_RecentEntryBuffer = new RecentEntryBuffer(this);
                }
                return m_RecentEntryBuffer;
            }
        }

        /// <summary>
        /// Same lazy creation as RecentEntryBuffer.
        /// </summary>
        public RecentSearchBuffer RecentSearchBuffer
        {
            get
            {
                if (m_RecentSearchBuffer == null)
                {
                    m_RecentSearchBuffer = new RecentSearchBuffer(this);
                }
                return m_RecentSearchBuffer;
            }
        }

        public WATools WATools
        {
            get { return RepositoryCacheManager.GetWATools(this); }
        }

        /// <summary>
        /// Asks the session directly on each call, with no caching, and throws when the session is
        /// disconnected.
        /// </summary>
        public bool AdminRole
        {
            get { return Session.HasAnyPrivileges(Privileges.Administrator); }
        }

        /// <summary>
        /// True when the user holds any one of the listed privileges; evaluation stops at the first
        /// match, and each check goes through the cache manager.
        /// </summary>
        private bool ManagementPageAllowedBasedOnPrivilege()
        {
            return HasPrivilege(Privileges.ManageTrustees)
                || HasPrivilege(Privileges.ManageVolumes)
                || HasPrivilege(Privileges.ManageRecords)
                || HasPrivilege(Privileges.ManageEntryAccess)
                || HasPrivilege(Privileges.ManageSecurity)
                || HasPrivilege(Privileges.ManageBusinessProcesses)
                || HasPrivilege(Privileges.ManageLocks)
                || HasPrivilege(Privileges.ManageAudit)
                || HasPrivilege(Privileges.Administrator)
                || HasPrivilege(Privileges.ManageTags)
                || HasPrivilege(Privileges.ManageWatermarks)
                || HasPrivilege(Privileges.ManageStamps)
                || HasPrivilege(Privileges.ManageTemplatesAndFields)
                || HasPrivilege(Privileges.ManageClassifications)
                || HasPrivilege(Privileges.ManageLinks);
        }

        /// <summary>
        /// Computed once per instance: always true in cloud mode; otherwise true when any
        /// management privilege is held. An exception during the privilege check is logged and
        /// gives false.
        /// </summary>
        public bool ManagementPageAccess
        {
            get
            {
                if (!m_managementPageAccess.HasValue)
                {
                    WAConfigHelper.GetConfiguration();
                    if (OperationMode.Mode == Mode.Cloud)
                    {
                        m_managementPageAccess = true;
                    }
                    else
                    {
                        try
                        {
                            m_managementPageAccess = ManagementPageAllowedBasedOnPrivilege();
                        }
                        catch (Exception ex)
                        {
                            m_managementPageAccess = false;
                            Logger.LogImportantException(ex);
                        }
                    }
                }
                return m_managementPageAccess.Value;
            }
        }

        public bool HasCloudRole(string roleValue)
        {
            return RepositoryCacheManager.HasCloudRole(roleValue);
        }

        public int GroupWatermarkIntensity
        {
            get { return RepositoryCacheManager.GetGroupWatermarkIntensity(this); }
        }

        /// <summary>
        /// Builds a lowercase "locale_calendar" value, for example ("en-US", "Gregorian") gives
        /// "en-us_gregorian" and two empty inputs give "_". isCurrent compares it with the stored
        /// value, ignoring case, and update stores it and sets changedByMe. The result is true only
        /// when update ran during this call.
        /// </summary>
        internal bool SetLocaleCalendarType(string localeString, string calendarType)
        {
            string localeCalendarType = string.Format("{0}_{1}", string.IsNullOrEmpty(localeString) ? string.Empty : localeString, string.IsNullOrEmpty(calendarType) ? string.Empty : calendarType).ToLower();
            bool changedByMe = false;
            Func<bool> isCurrent = () => string.Equals(m_localeCalendarType, localeCalendarType, StringComparison.OrdinalIgnoreCase);
            Action update = () =>
            {
                m_localeCalendarType = localeCalendarType;
                changedByMe = true;
            };
            m_calendarTypeLock.Synchronize(isCurrent, update);
            return changedByMe;
        }

        /// <summary>
        /// Passes m_session itself rather than the Session getter, so no connection check is made
        /// here, and casts the result to AccountReference.
        /// </summary>
        public AccountReference GetAccountReference(LFSecurityIdentifier accountSid)
        {
            return (AccountReference)m_services.GetAccountReference(accountSid, m_session);
        }

        /// <summary>
        /// Converts the Windows SID to the repository's SID type first.
        /// </summary>
        public AccountReference GetAccountReference(SecurityIdentifier accountSid)
        {
            return (AccountReference)m_services.GetAccountReference(LFSecurityIdentifier.ToLFSid(accountSid), m_session);
        }

        public AccountReference GetAccountReference(string accountName)
        {
            return (AccountReference)m_services.GetAccountReference(accountName, m_session);
        }

        /// <summary>
        /// Four public counters with no behaviour of their own.
        /// </summary>
        public class WAAuditCounts
        {
            public int DeleteEdocAuditCount;
            public int DeleteEntryAuditCount;
            public int DeleteVersionsAuditCount;
            public int DeletePagesAuditCount;
        }
    }
}
