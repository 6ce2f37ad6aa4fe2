/*
 * Keeps one repository user's cached data: trustee and account info, group names, privileges,
 * server feature flags, per-language names for tags, templates and fields, link types,
 * classification levels, domains, user areas and many sub-caches. Most getters build their backing
 * field from the repository passed in when it is null, store it, and return it afterwards; Clear
 * nulls most of these fields so the next call rebuilds them. CheckCacheExpiration runs at most
 * once per 30 seconds unless forced; it reads six server change numbers and drops the caches that
 * depend on any number that moved. TrimCache evicts aged image, page, version and watermark
 * entries, and resets any change-number group that no check has touched within maxAge. Init builds
 * the bitmap and document image caches, and the BitmapCache and DocumentImageCache properties call
 * it so both exist again after Clear.
 */
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.DirectoryServices;
using System.Security.Claims;
using System.Linq;
using System.Text;
using System.Web;
using Web.Util;
using Obnevio.RepositoryAccess;
using System.Security.Principal;
using Obnevio.WebAccess.Common.Streaming;
using Obnevio.WebAccess.Common.Imaging;
using Obnevio.DistributedProcessing.Common;
using Obnevio.WebAccess.Common.DccIntegration;
using LfPortable.Security.Principal;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Wrapper to cache some Repository items such as groups, trusteeinfo, lfuserinfo
    /// </summary>
    public class RepositoryCacheManager
    {
        /// <summary>
        /// Guards Init and Clear, so a Clear cannot interleave with the creation of the bitmap and
        /// document image caches.
        /// </summary>
        private object m_lock = new object();

        /// <summary>
        /// Repository given to the constructor; Init, GetSettingsCache and SessionID read it, while
        /// most other getters use the repo argument they are passed.
        /// </summary>
        private WARepository m_repo;
        /// <summary>
        /// Set when Init finishes, even if building a cache threw; only Clear resets it, which lets
        /// the next Init rebuild.
        /// </summary>
        private bool m_initialized;

        private ITrusteeInfo m_trInfo;
        private IUserInfo m_lfUserInfo;
        private string[] m_groups;
        /// <summary>
        /// Created by GetAccountName on first use; it holds only lookups that succeeded, so a
        /// failed lookup is retried on the next call.
        /// </summary>
        private ConcurrentDictionary<LFSecurityIdentifier, string> m_accountNameCache;
        private Server m_server;
        /// <summary>
        /// True once m_server was built on a caller's connected session; while false, GetServer
        /// keeps trying to attach one. Clear resets it only when disposing is true.
        /// </summary>
        private bool m_serverHasSession;
        /// <summary>
        /// Filled for every named Privileges value on the first HasPrivilege call, then read
        /// without further session calls until Clear.
        /// </summary>
        private ConcurrentDictionary<Privileges, bool> m_privilege;
        private IRepositoryOptions m_dbo;
        private SettingsCache m_settingsCache;
        private DigitalSignatureCache m_sigCache;
        private SignatureImageCache m_SignatureImageCache;
        private VolumeCache m_volumeCache;
        private VersionHistoryCache m_versionCache;
        private VersioningManager m_versioniningManager;
        private CustomFormats m_customFormats;

        #region fields

        /// <summary>
        /// Each item keeps the last server change number seen for one object group and when it was
        /// last stored or touched; zero means none is known, so the next check treats any non-zero
        /// server number as a change.
        /// </summary>
        private ChangeNumberCacheItem m_TemplateChangeNumber = new ChangeNumberCacheItem();
        private ChangeNumberCacheItem m_FieldChangeNumber = new ChangeNumberCacheItem();
        private ChangeNumberCacheItem m_TagChangeNumber = new ChangeNumberCacheItem();
        private ChangeNumberCacheItem m_LinksChangeNumber = new ChangeNumberCacheItem();
        private ChangeNumberCacheItem m_VolumeChangeNumber = new ChangeNumberCacheItem();
        private ChangeNumberCacheItem m_BizProcChangeNumber = new ChangeNumberCacheItem();

        private FieldCache m_fieldCache;

        /// <summary>
        /// Time of the last completed change-number query; MinValue makes the first non-forced
        /// CheckCacheExpiration run the query.
        /// </summary>
        private DateTime m_dateLastCheckedExpiration = DateTime.MinValue;
        /// <summary>
        /// Separate lock for the 30-second throttle, so the throttle check does not wait on m_lock.
        /// </summary>
        private object m_dateLastCheckedExpirationLockObject = new object();
        /// <summary>
        /// Tri-state feature flags: -1 not queried yet, 1 present, 0 absent. Clear does not reset
        /// these three, so they keep their value for the life of this object.
        /// </summary>
        private int m_hasWatermarks = -1;
        private int m_hasRM = -1;
        private int m_hasDigitalSignatures = -1;

        #endregion
        #region LinkTypes

        TagCache m_tagCache;
        /// <summary>
        /// m_linkDefinitions and m_linkTypes are built together by InitLinkTypes, one
        /// LinkDefinition per EntryLinkTypeInfo in the same order; a null m_linkDefinitions is the
        /// signal to rebuild both.
        /// </summary>
        List<LinkDefinition> m_linkDefinitions;
        List<EntryLinkTypeInfo> m_linkTypes;
        List<TagInfo> m_authorizedTags;
        /// <summary>
        /// Keyed by the name cut from each extended-property href; the values hold the parsed
        /// key/value language pairs.
        /// </summary>
        Dictionary<string, PropertyCollection> m_tagProperties;
        Dictionary<string, PropertyCollection> m_templateProperties;
        Dictionary<string, PropertyCollection> m_fieldProperties;
        WordLocationCache m_WordLocationCache;
        SingleEntryListingCache m_SingleEntryListingCache;
        BreadcrumbCache m_BreadcrumbCache;
        WXGroupWatermarks m_WXGroupWatermarks;
        WAImageCache m_DocumentImageCache;
        BitmapCache m_BitmapCache;
        PageCache m_PageCache;
        /// <summary>
        /// Held while InitLinkTypes builds the link lists.
        /// </summary>
        private object m_linkDefinitionsLock = new object();
        /// <summary>
        /// Keyed by document id. An entry is reused only while its etag equals the document's
        /// current ETag, and TrimCache drops entries not read within maxAge. Clear does not empty
        /// it; ClearTagWatermarkCache does.
        /// </summary>
        ConcurrentDictionary<int, DocumentTagWatermarkInfo> m_documentTagWatermarkCache = new ConcurrentDictionary<int, DocumentTagWatermarkInfo>();

        /// <summary>
        /// One cached watermark lookup: the ETag it was computed for, the result, and the last read
        /// time that TrimCache compares with maxAge.
        /// </summary>
        private class DocumentTagWatermarkInfo
        {
            public string etag;
            public TagWatermarkCollection tagWatermarks;
            public DateTime lastAccessed;
        }

        ///<summary>Contains the cached list of of business processes</summary>
        BusinessProcessPermissionCache m_BusinessProcessPermissionCache;
        /// <summary>
        /// Built from the repo and wrapped by the permission cache; both are dropped together when
        /// the business-process change number moves or ages out.
        /// </summary>
        BusinessProcessCache m_BusinessProcessCache;

        ///<summary>Contains the DPS client and WA ocr settings</summary>
        protected OcrManager m_ocrManager;

        //This contains the cached folder suggsestions
        protected FolderSuggestionManager m_folderSuggestionManager;

        //This contains the classification levels
        protected List<ClassificationLevelInfo> m_classificationLevels;
        /// <summary>
        /// Held while GetClassificationLevels builds the list.
        /// </summary>
        protected object m_classificationLevelLock = new object();

        /// <summary>
        /// Owned by this object and disposed by Clear.
        /// </summary>
        private StreamingFileManager m_streamingFileManager;
        #endregion

        #region Repository Caching
        /// <summary>
        /// Calls Init at once, so the bitmap and document image caches exist from construction.
        /// </summary>
        public RepositoryCacheManager(WARepository repo)
        {
            m_repo = repo;
            Init();
        }

        /// <summary>
        /// Double-checked locking: the unlocked test lets the frequent BitmapCache and
        /// DocumentImageCache reads skip the lock, and the repeat test inside the lock stops two
        /// threads from both building the caches.
        /// </summary>
        public void Init()
        {
            if (m_initialized)
            {
                return;
            }

            using (LockWrapper l = new LockWrapper(m_lock))
            {
                if (m_initialized)
                {
                    return;
                }

                try
                {
                    // A cache that already exists is kept; after Clear both fields are null and
                    // are rebuilt here.
                    if (m_BitmapCache == null)
                    {
                        m_BitmapCache = new BitmapCache(m_repo);
                        try
                        {
                            // If the secondary store cannot be set up from app settings, the error
                            // is logged and the bitmap cache keeps working without it.
                            m_BitmapCache.SecondaryCache = CloudBitmapCache.FromAppSettings();
                        }
                        catch (Exception ex)
                        {
                            Logger.LogImportantException(ex);
                        }
                    }
                    if (m_DocumentImageCache == null)
                    {
                        m_DocumentImageCache = new WAImageCache();
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
                // Set even when building a cache failed, so later calls do not retry until Clear;
                // the property that asked for the cache then returns whatever the field holds.
                m_initialized = true;
            }
        }

        /// <summary>
        /// Drops cached state under m_lock so later getters rebuild from the repository. With
        /// disposing false, the server object and its session flag survive, so a cleared cache
        /// keeps using the same server connection.
        /// </summary>
        public void Clear(bool disposing = true)
        {
            using (LockWrapper l = new LockWrapper(m_lock))
            {
                m_initialized = false;
                m_trInfo = null;
                m_lfUserInfo = null;
                m_groups = null;
                m_accountNameCache = null;
                if (disposing)
                {
                    m_server = null;
                    m_serverHasSession = false;
                }
                m_privilege = null;
                m_dbo = null;
                m_settingsCache = null;
                m_sigCache = null;
                m_SignatureImageCache = null;
                m_volumeCache = null;
                // The custom formats object is emptied, not dropped, so callers that hold a
                // reference still see the same instance.
                if (m_customFormats != null)
                {
                    m_customFormats.ClearCache();
                }
                m_fieldCache = null;

                m_tagCache = null;
                m_authorizedTags = null;
                m_tagProperties = null;
                m_templateProperties = null;
                m_fieldProperties = null;
                m_WordLocationCache = null;
                m_BreadcrumbCache = null;
                m_BusinessProcessPermissionCache = null;
                m_BusinessProcessCache = null;
                m_ocrManager = null;
                m_folderSuggestionManager = null;
                m_classificationLevels = null;
                m_SingleEntryListingCache = null;
                m_WXGroupWatermarks = null;
                m_DocumentImageCache = null;
                m_PageCache = null;
                m_versionCache = null;
                m_versioniningManager = null;
                m_domains = null;
                m_StarredEntries = null;
                // The cloud-role map is emptied in place, not nulled, because HasCloudRole reads
                // it without a null check.
                m_hasCloudRoleDict.Clear();
                // -1 makes the next GetGroupWatermarkIntensity reload the minimum from the
                // everyone-level setting.
                m_minimumWatermarkIntensity = -1;
                // A Dispose failure is logged. The null assignment sits inside the try, so if
                // Dispose throws the field keeps its reference.
                if (m_streamingFileManager != null)
                {
                    try
                    {
                        m_streamingFileManager.Dispose();
                        m_streamingFileManager = null;
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                }
                // Nulled whether or not Dispose throws, so the next Init, or the next BitmapCache
                // read, builds a new bitmap cache.
                if (m_BitmapCache != null)
                {
                    try
                    {
                        m_BitmapCache.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.LogInformationalException(ex);
                    }
                    m_BitmapCache = null;
                }
            }
        }

        /// <summary>
        /// Removes entries from the cache that are older than the specified *maxAge*
        /// </summary>
        /// <param name="maxAge">max age of cache entries</param>
        public void TrimCache(TimeSpan maxAge)
        {
            // Each sub-cache is trimmed on its own; an exception from one is logged and does not
            // stop the others.
            if (m_DocumentImageCache != null)
            {
                try
                {
                    m_DocumentImageCache.TrimCache(maxAge);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
            if (m_BitmapCache != null)
            {
                try
                {
                    m_BitmapCache.TrimCache(maxAge);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
            if (m_PageCache != null)
            {
                try
                {
                    m_PageCache.TrimCache(maxAge);
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                }
            }
            if (m_versionCache != null)
            {
                try
                {
                    m_versionCache.TrimCache(maxAge);
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }
            if (m_documentTagWatermarkCache != null)
            {
                try
                {
                    // ToArray takes a snapshot, so entries can be removed from the dictionary
                    // while the loop runs.
                    foreach (var item in m_documentTagWatermarkCache.ToArray())
                    {
                        // With maxAge of 20 minutes, an entry last read 25 minutes ago is removed
                        // and one read 10 minutes ago stays.
                        if (DateTime.Now.Subtract(item.Value.lastAccessed) > maxAge)
                        {
                            DocumentTagWatermarkInfo removeobject;
                            m_documentTagWatermarkCache.TryRemove(item.Key, out removeobject);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogInformationalException(e);
                }
            }


            // Expired is true only for a non-zero number that has not been touched for longer than
            // maxAge. Templates and fields are reset as a pair, as in CheckCacheExpiration.
            // Storing 0 makes the next check treat any server number as changed. Example: template
            // number 57, last touched 31 minutes ago, maxAge 30 minutes; the caches are reset here
            // and the stored number becomes 0.
            if (m_TemplateChangeNumber.Expired(maxAge) || m_FieldChangeNumber.Expired(maxAge))
            {
                // Goes through the FieldCache property, which creates an instance first if Clear
                // had dropped it.
                FieldCache.ResetTemplates();
                m_TemplateChangeNumber.UpdateChangeNumber(0);
                m_templateProperties = null;

                FieldCache.ResetFields();
                CustomFormatCache.ClearCache();
                m_FieldChangeNumber.UpdateChangeNumber(0);
                m_fieldProperties = null;
            }

            // The authorized tag list, the tag properties and the tag cache are dropped together,
            // so the next callers query the session again.
            if (m_TagChangeNumber.Expired(maxAge))
            {
                m_authorizedTags = null;
                m_tagProperties = null;
                TagCache.Reset();
                m_TagChangeNumber.UpdateChangeNumber(0);
            }

            // Only the definitions list is nulled; InitLinkTypes rebuilds both lists on its next
            // call because it tests this field.
            if (m_LinksChangeNumber.Expired(maxAge))
            {
                m_linkDefinitions = null;
                m_LinksChangeNumber.UpdateChangeNumber(0);
            }

            if (m_VolumeChangeNumber.Expired(maxAge))
            {
                m_volumeCache = null;
                m_VolumeChangeNumber.UpdateChangeNumber(0);
            }

            if (m_BizProcChangeNumber.Expired(maxAge))
            {
                m_BusinessProcessPermissionCache = null;
                m_BusinessProcessCache = null;
                m_BizProcChangeNumber.UpdateChangeNumber(0);
            }
        }

        /// <summary>
        /// Tracks one object group's last known change number and the time it was last stored or
        /// touched. CheckCacheExpiration touches every group on each call, even a throttled one, so
        /// a group ages out in TrimCache only when no check has been made for longer than maxAge.
        /// </summary>
        private class ChangeNumberCacheItem
        {
            public long m_changeNumber;
            public DateTime m_lastAccessed;

            public ChangeNumberCacheItem()
            {
                m_changeNumber = 0;
                m_lastAccessed = DateTime.MinValue;
            }

            public void UpdateChangeNumber(long changNumber)
            {
                m_changeNumber = changNumber;
                m_lastAccessed = DateTime.Now;
            }

            /// <summary>
            /// A zero number means nothing is cached for the group, so it never counts as expired,
            /// whatever the age.
            /// </summary>
            public bool Expired(TimeSpan maxAge)
            {
                if (m_changeNumber != 0)
                {
                    return (DateTime.Now.Subtract(m_lastAccessed) > maxAge);
                }
                return false;
            }

            /// <summary>
            /// Pings the value to prevent expiration
            /// </summary>
            public void Touch()
            {
                m_lastAccessed = DateTime.Now;
            }
        }

        /// <summary>
        /// Resets the minimum watermark intensity to a value in it's uninitialized state. This is needed when the admin decides to change the minimum watermark setting.
        /// </summary>
        /// <returns>A void method.</returns>
        public void ResetGroupWatermarkIntensity()
        {
            // -1 is the marker that makes GetGroupWatermarkIntensity read the minimum from
            // settings again on its next call.
            m_minimumWatermarkIntensity = -1;
        }

        /// <summary>
        /// Checks to see if the objects in cache have expired or not. If they have, updates their respective change numbers and recursively update all the nodes that refer to that node. 
        /// This method is good for when we have read in a bunch of objects from the Repository and we want to check if they were updated in the interim.
        /// </summary>
        /// <param name="repo">Repository object to used to authenticate a fresh http session to use when querying changeNumber values. Called every 30 seconds</param>

        public void CheckCacheExpiration(WARepository repo, bool forceCheck = false)
        {

            // Every group is touched first, so even a call that the throttle stops counts as
            // recent use for TrimCache.
            m_TemplateChangeNumber.Touch();
            m_FieldChangeNumber.Touch();
            m_TagChangeNumber.Touch();
            m_LinksChangeNumber.Touch();
            m_VolumeChangeNumber.Touch();
            m_BizProcChangeNumber.Touch();

            if (!forceCheck)
            {
                using (LockWrapper l = new LockWrapper(m_dateLastCheckedExpirationLockObject))
                {
                    // Throttle: a call less than 30 seconds after the last completed query returns
                    // here. Example: last query at t, a call at t+12s returns, a call at t+31s
                    // queries again. forceCheck skips this test.
                    if (DateTime.Now.Subtract(m_dateLastCheckedExpiration).TotalSeconds < 30)
                    {
                        return;
                    }
                }
            }
            try
            {
                long templateChangeNumber = 0, fieldChangeNumber = 0, tagChangeNumber = 0, linksChangeNumber = 0, volumeChangeNumber = 0, bizProcChangeNumber = 0;

                // All six groups start at 0 so GetChangeNumbers gets every key it is expected to
                // fill in one request.
                Dictionary<ChangeNumber.ObjectType, long> changeNumbers = new Dictionary<ChangeNumber.ObjectType, long>();
                changeNumbers[ChangeNumber.ObjectType.Fields] = 0;
                changeNumbers[ChangeNumber.ObjectType.Templates] = 0;
                changeNumbers[ChangeNumber.ObjectType.Tags] = 0;
                changeNumbers[ChangeNumber.ObjectType.Links] = 0;
                changeNumbers[ChangeNumber.ObjectType.Volumes] = 0;
                changeNumbers[ChangeNumber.ObjectType.BizProcess] = 0;

                ChangeNumber.GetChangeNumbers(changeNumbers, repo.Session);

                // The numbers are compared only when all six keys are present; if any is missing,
                // no cache is reset, but the check time is still stamped below.
                if (changeNumbers.TryGetValue(ChangeNumber.ObjectType.Templates, out templateChangeNumber)
                    && changeNumbers.TryGetValue(ChangeNumber.ObjectType.Fields, out fieldChangeNumber)
                    && changeNumbers.TryGetValue(ChangeNumber.ObjectType.Tags, out tagChangeNumber)
                    && changeNumbers.TryGetValue(ChangeNumber.ObjectType.Links, out linksChangeNumber)
                    && changeNumbers.TryGetValue(ChangeNumber.ObjectType.Volumes, out volumeChangeNumber)
                    && changeNumbers.TryGetValue(ChangeNumber.ObjectType.BizProcess, out bizProcChangeNumber))
                {

                    // A change in either templates or fields resets both and stores both new
                    // numbers. Example: stored template 12 and field 40, server reports 12 and 41;
                    // both caches are reset and the stored numbers become 12 and 41.
                    if (templateChangeNumber != m_TemplateChangeNumber.m_changeNumber || fieldChangeNumber != m_FieldChangeNumber.m_changeNumber)
                    {

                        FieldCache.ResetTemplates();
                        m_TemplateChangeNumber.UpdateChangeNumber(templateChangeNumber);

                        m_templateProperties = null;

                        FieldCache.ResetFields();
                        m_FieldChangeNumber.UpdateChangeNumber(fieldChangeNumber);
                        m_fieldProperties = null;
                    }

                    // Dropping the authorized tags and tag properties with the tag cache makes
                    // GetAuthorizedTags and GetTagProperties query the session again on next use.
                    if (tagChangeNumber != m_TagChangeNumber.m_changeNumber)
                    {
                        m_authorizedTags = null;
                        m_tagProperties = null;
                        TagCache.Reset();
                        m_TagChangeNumber.UpdateChangeNumber(tagChangeNumber);
                    }

                    // Only the definitions list is nulled; its null value makes InitLinkTypes
                    // rebuild both link lists.
                    if (linksChangeNumber != m_LinksChangeNumber.m_changeNumber)
                    {
                        m_linkDefinitions = null;
                        m_LinksChangeNumber.UpdateChangeNumber(linksChangeNumber);
                    }

                    // The volume cache is dropped, so the next VolumeCache read creates an empty
                    // one.
                    if (volumeChangeNumber != m_VolumeChangeNumber.m_changeNumber)
                    {
                        m_volumeCache = null;
                        m_VolumeChangeNumber.UpdateChangeNumber(volumeChangeNumber);
                    }

                    // The permission cache is built on the process cache, so both are dropped
                    // together.
                    if (bizProcChangeNumber != m_BizProcChangeNumber.m_changeNumber)
                    {
                        m_BusinessProcessPermissionCache = null;
                        m_BusinessProcessCache = null;
                        m_BizProcChangeNumber.UpdateChangeNumber(bizProcChangeNumber);
                    }
                }
                // Stamped only after the query succeeds; if it throws, the old time stays and the
                // next call queries again at once.
                using (LockWrapper l = new LockWrapper(m_dateLastCheckedExpirationLockObject))
                {
                    m_dateLastCheckedExpiration = DateTime.Now;
                }

                //Now check if fields and templates need to refresh.
                FieldCache.CheckMatchingSession(repo);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; the cached data and stored numbers stay as
                // they were.
                Logger.LogImportantException(ex);
            }

        }

        /// <summary>
        /// Looked up once through the trustee factory from the session user's SID and held until
        /// Clear.
        /// </summary>
        public ITrusteeInfo GetTrusteeInfo(WARepository repo)
        {
            if (m_trInfo == null)
            {
                m_trInfo = repo.Services.GetTrusteeFactory().GetInfo(new LFSecurityIdentifier(repo.SessionAdapter.UserIdentity.ToString()), repo.Session);
            }
            return m_trInfo;
        }

        public IUserInfo GetLFUserInfo(WARepository repo)
        {
            // Only a user trustee gets account info; for any other trustee type null is returned,
            // and the check is made again on each call because the field stays null.
            if (m_lfUserInfo == null && GetTrusteeInfo(repo).TrusteeType == Obnevio.RepositoryAccess.TrusteeType.User)
            {
                m_lfUserInfo = (IUserInfo)repo.Services.GetAccountFactory().GetInfo(new LFSecurityIdentifier(repo.SessionAdapter.UserIdentity.ToString()), repo.Session);
            }
            return m_lfUserInfo;
        }
        /// <summary>
        /// Group names for the session identity, held until Clear.
        /// </summary>
        public string[] GetGroups(WARepository repo)
        {
            if (m_groups == null)
            {
                SecurityIdentifier sid = repo.SessionAdapter.UserIdentity;
                // An account SID takes Groups from its account record; another SID that is not
                // Everyone takes the names of its linked group trustees; Everyone gets an empty
                // array, which is cached like the other results.
                if (AccountReference.IsAccountSid(sid))
                {
                    m_groups = repo.Services.GetAccountFactory().GetInfo(new LFSecurityIdentifier(sid.ToString()), repo.Session).Groups;
                }
                else if (!sid.IsWellKnown(WellKnownSidType.WorldSid))
                {
                    // if this is not a user, then it is a group.
                    m_groups = repo.Services.GetTrusteeFactory().GetLinkedAccounts(LFSecurityIdentifier.ToLFSid(sid), repo.Session)
                                                    .Where(g => g.TrusteeType == Obnevio.RepositoryAccess.TrusteeType.Group)
                                                    .Select(group => group.AccountName)
                                                    .ToArray();
                }
                else
                {
                    // user access rights has everyone and no group name.
                    m_groups = new string[0];
                }
            }

            return m_groups;

        }

        /// <summary>
        /// Everyone resolves to the localized string without using the cache. Other SIDs are looked
        /// up once and cached; a lookup that throws is logged, returns null, and is retried on the
        /// next call.
        /// </summary>
        public string GetAccountName(WARepository repo, LFSecurityIdentifier sid)
        {
            if (sid.IsWellKnown(WellKnownSidType.WorldSid))
            {
                return StringTable.GetString("EVERYONE");
            }

            // Created on first use; Clear drops it, so a new empty map is made after a Clear.
            if (m_accountNameCache == null)
            {
                m_accountNameCache = new ConcurrentDictionary<LFSecurityIdentifier, string>();
            }

            if (!m_accountNameCache.TryGetValue(sid, out string accountName))
            {
                try
                {
                    accountName = repo.GetAccountReference(sid).AccountName;
                }
                catch (Exception ex)
                {
                    Logger.LogInformationalException(ex);
                    return null;//maybe sid has no mapped account
                }
                m_accountNameCache[sid] = accountName;
            }

            return accountName;
        }

        /// <summary>
        /// Prefers a Server built on the caller's connected session, refreshed once, after which
        /// this branch is skipped. When no session is usable and no server exists, one comes from
        /// the repository registration instead. That server leaves m_serverHasSession false, so a
        /// later call with a connected session replaces it.
        /// </summary>
        public Server GetServer(WARepository repo)
        {
            if (m_server == null || m_serverHasSession == false)
            {
                // through authentication over web, we already have a session
                //try reuse the session
                if (repo.IsNullSession() == false && repo.Session.IsConnected && m_serverHasSession == false)
                {
                    m_server = new Server(repo.Session);
                    m_server.Refresh();
                    m_serverHasSession = true;
                }
                else if (m_server == null)
                {
                    // Session has ended, we are still in the process of this web API target call, we can't use the
                    // session to this point, refresh with a new session.
                    // WA page requests don't need this refresh.
                    m_server = repo.RepoReg.GetServer();
                    // The registration-based server is refreshed only when the operation mode is
                    // not on-premise.
                    if (OperationMode.Mode != Mode.OnPremise)
                    {
                        m_server.Refresh();
                    }
                }
            }
            return m_server;
        }

        #region privilege

        /// <summary>
        /// The server's feature list is read once and stored as 1 or 0. If GetServer returns null,
        /// the flag stays -1, false is returned, and the next call asks again.
        /// </summary>
        public bool GetHasWatermarks(WARepository repo)
        {
            if (m_hasWatermarks == -1 && GetServer(repo) != null)
            {
                m_hasWatermarks = GetServer(repo).Features.Contains("Watermark") ? 1 : 0;
            }
            return m_hasWatermarks == 1;
        }
        /// <summary>
        /// Same tri-state pattern as GetHasWatermarks, testing for the "Records Management" feature
        /// name.
        /// </summary>
        public bool GetHasRM(WARepository repo)
        {
            if (m_hasRM == -1 && GetServer(repo) != null)
            {
                m_hasRM = GetServer(repo).Features.Contains("Records Management") ? 1 : 0;
            }
            return m_hasRM == 1;
        }

        /// <summary>
        /// Same tri-state pattern, testing for the "Digital Signature" feature name.
        /// </summary>
        public bool GetHasDigitalSignatures(WARepository repo)
        {
            if (m_hasDigitalSignatures == -1 && GetServer(repo) != null)
            {
                m_hasDigitalSignatures = GetServer(repo).Features.Contains("Digital Signature") ? 1 : 0;
            }
            return m_hasDigitalSignatures == 1;
        }


        /// <summary>Checks whether the this user has the specified privilege.</summary>

        /// <param name="p">One of the Privileges that this user might have.</param>
        /// <returns>True if this session has the privilege, false otherwise.</returns>
        public bool HasPrivilege(Privileges p, WARepository repo)
        {
            //The privileges hasn't been cached. 
            if (m_privilege == null)
            {
                // The first call checks every Privileges value against the session in one pass, so
                // each later call for any privilege is a dictionary read until Clear.
                m_privilege = new ConcurrentDictionary<Privileges, bool>();
                string[] privsArr = Enum.GetNames(typeof(Privileges));
                foreach (string privilege in privsArr)
                {
                    // Each name from Enum.GetNames is parsed back to its value; two names that
                    // share a value write the same key.
                    var priv = (Privileges)Enum.Parse(typeof(Privileges), privilege);
                    m_privilege[priv] = repo.SessionAdapter.HasAllPrivileges(priv);
                }
            }
            bool ret = false;
            // For a value that is not one of the enum's named members, TryGetValue leaves ret
            // false, so false is returned.
            m_privilege.TryGetValue(p, out ret);
            return ret;
        }
        #endregion
        #region DBO

        /// <summary>
        /// Checks if the datebase object is initialized. If it is not, it does so
        /// </summary>
        /// <returns></returns>
        public IRepositoryOptions GetRepositoryOptions(WARepository repo)
        {
            // Built only when the session exists; otherwise null is returned and the next call
            // tries again.
            if (m_dbo == null && repo.Session != null)
            {
                m_dbo = new RepositoryOptions(repo.Session);
            }
            return m_dbo;
        }
        #endregion

        public SettingsCache GetSettingsCache(WARepository repo)
        {
            if (m_settingsCache == null)
            {
                // Web storage comes from the constructor's repository, while the caller's repo is
                // passed to the SettingsCache.
                IStateServer webStorage = m_repo.WebStorage;
                m_settingsCache = new SettingsCache(repo, webStorage);
            }
            return m_settingsCache;
        }

        #region digital signatures

        /// <summary>
        /// Gets the digital signatures in the cache
        /// </summary>
        public DigitalSignatureCache SignatureCache
        {
            get
            {
                if (m_sigCache == null)
                {
                    m_sigCache = new DigitalSignatureCache();
                }
                return m_sigCache;
            }
        }

        public SignatureImageCache SignatureImageCache
        {
            get
            {
                if (m_SignatureImageCache == null)
                {
                    m_SignatureImageCache = new SignatureImageCache();
                }
                return m_SignatureImageCache;
            }
        }
        #endregion

        #region volumes
        /// <summary>
        /// Dropped when the volume change number moves or ages out, and by ResetVolumeCache or
        /// Clear; the next read then creates an empty one.
        /// </summary>
        public VolumeCache VolumeCache
        {
            get
            {
                if (m_volumeCache == null)
                {
                    m_volumeCache = new VolumeCache();
                }
                return m_volumeCache;
            }
        }

        /// <summary>
        /// Resets the volume cache.
        /// </summary>
        /// <returns>Nothing.</returns>
        public void ResetVolumeCache()
        {
            m_volumeCache = null;
        }

        #endregion

        /// <summary>
        /// Trimmed by TrimCache and dropped by Clear; the next read creates an empty one.
        /// </summary>
        public VersionHistoryCache VersionHistoryCache
        {
            get
            {
                if (m_versionCache == null)
                {
                    m_versionCache = new VersionHistoryCache();
                }
                return m_versionCache;
            }
        }

        public VersioningManager VersioningManager
        {
            get
            {
                if (m_versioniningManager == null)
                {
                    // Holds the shared VersioningManager.Instance, so Clear only drops this
                    // reference, not the manager's own state.
                    m_versioniningManager = VersioningManager.Instance;
                }
                return m_versioniningManager;
            }
        }

        /// <summary>
        /// Clear calls ClearCache on this instance instead of dropping it, and TrimCache empties it
        /// when templates or fields expire.
        /// </summary>
        public CustomFormats CustomFormatCache
        {
            get
            {
                if (m_customFormats == null)
                {
                    m_customFormats = new CustomFormats();
                }
                return m_customFormats;
            }
        }
        #region fields
        /// <summary>
        /// CheckCacheExpiration and TrimCache reset templates and fields on this instance; Clear
        /// drops it, so the next read starts with a new one.
        /// </summary>
        public FieldCache FieldCache
        {
            get
            {
                if (m_fieldCache == null)
                {
                    m_fieldCache = new FieldCache();
                }
                return m_fieldCache;
            }
        }
        /// <summary>
        /// TrimCache and CheckCacheExpiration call Reset on this instance when the tag number
        /// expires or moves.
        /// </summary>
        public TagCache TagCache
        {
            get
            {
                if (m_tagCache == null)
                {
                    m_tagCache = new TagCache();
                }
                return m_tagCache;
            }
        }
        #endregion

        #region LinkTypes        
        /// <summary>
        /// Double-checked locking: both lists are built in locals and m_linkDefinitions is assigned
        /// last, because its null test decides whether a rebuild is needed.
        /// </summary>
        private void InitLinkTypes(WARepository repo)
        {
            if (m_linkDefinitions == null)
            {
                using (LockWrapper l = new LockWrapper(m_linkDefinitionsLock))
                {
                    if (m_linkDefinitions == null)
                    {
                        List<LinkDefinition> linkDefinitions = new List<LinkDefinition>();
                        List<EntryLinkTypeInfo> linkTypes = new List<EntryLinkTypeInfo>();
                        foreach (EntryLinkTypeInfo linkType in EntryLinkType.EnumAll(repo.Session))
                        {
                            linkDefinitions.Add(new LinkDefinition(linkType));
                            linkTypes.Add(linkType);
                        }
                        m_linkTypes = linkTypes;
                        m_linkDefinitions = linkDefinitions;
                    }
                }
            }
        }

        /// <summary>
        /// Shares one build with GetLinkTypes, so a single enumeration of link types fills both
        /// lists.
        /// </summary>
        public List<LinkDefinition> GetLinkDefinitions(WARepository repo)
        {
            InitLinkTypes(repo);
            return m_linkDefinitions;
        }

        public List<EntryLinkTypeInfo> GetLinkTypes(WARepository repo)
        {
            InitLinkTypes(repo);
            return m_linkTypes;
        }

        #endregion



        #region Tags
        /// <summary>
        /// Reads every tag the session may see and casts each to TagInfo; the reader is disposed by
        /// the using block. The list is held until ClearAuthorizedTags, Clear, or a tag change or
        /// expiry.
        /// </summary>
        public List<TagInfo> GetAuthorizedTags(WARepository repo)
        {

            if (m_authorizedTags == null)
            {
                List<TagInfo> tags = new List<TagInfo>();
                using (TagInfoReader tr = repo.SessionAdapter.EnumAuthorizedTags())
                {
                    foreach (ITagInfo tagInterface in tr)
                    {
                        var tag = (TagInfo)tagInterface;
                        tags.Add(tag);
                    }
                }
                m_authorizedTags = tags;
            }
            return m_authorizedTags;
        }

        public void ClearAuthorizedTags()
        {
            m_authorizedTags = null;
        }
        #endregion
        /// <summary>
        /// Parses lines of "key=value" split on CR or LF: keys are trimmed and lowercased, values
        /// trimmed, and only the first '=' splits, so "a=b=c" gives key "a" and value "b=c".
        /// Example: "EN = Invoice\r\nfr=Facture" gives ("en","Invoice") and ("fr","Facture"). Null,
        /// empty or blank-only input gives null; a non-blank line without '=' throws.
        /// </summary>
        public static PropertyPair[] DeserializeFromString(String serialized)
        {

            if (string.IsNullOrEmpty(serialized))
            {
                return null;
            }
            // Splitting on each character leaves an empty string between CR and LF; those are
            // removed next.
            var items = serialized.Split(new char[] { '\r', '\n' }).ToList();
            items.RemoveAll((string item) => string.IsNullOrEmpty(item));

            if (items == null || items.Count == 0)
            {
                return null;
            }

            List<PropertyPair> properties = new List<PropertyPair>();
            foreach (string item in items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    int equalSign = item.IndexOf('=');
                    if (equalSign == -1)
                    {
                        throw new Exception("Could not parse serialized properties");
                    }

                    string key = item.Substring(0, equalSign).Trim().ToLower();
                    string value = item.Substring(equalSign + 1).Trim();
                    properties.Add(new PropertyPair() { key = key, value = value });
                }
            }

            return properties.ToArray();
        }


        /// <summary>
        /// Maps each tag name to its parsed language pairs, read as one extended property over all
        /// tags. Any exception, including a failure from lacking the privilege to see the property,
        /// is logged and the map built so far is cached, so a partial or empty map stays until it
        /// is cleared or the tag number moves.
        /// </summary>
        public Dictionary<string, PropertyCollection> GetTagProperties(WARepository repo)
        {
            if (m_tagProperties == null)
            {
                Dictionary<string, PropertyCollection> tagProperties = new Dictionary<string, PropertyCollection>();

                try
                {
                    var props = new List<PropValue>();
                    props.Add(new PropValue() { Name = "LF:Name", Namespace = "http://obnevio.com/namespaces/cr/fields/" });
                    var responses = Tag.GetExtendedProperties(props, repo.Session);                    // This request will throw an exception if the session doesn't have the privilege to see the property                    
                    foreach (PropResponse propResp in responses)
                    {
                        // Only responses whose first status string contains "200" are used; others
                        // are skipped.
                        if (propResp.PropStat[0].Status.Contains("200"))
                        {
                            string tagName = HttpUtility.UrlDecode(propResp.Href);
                            // 8 is the length of "+LF/tag/"; the tag name is the rest of the
                            // decoded href. If the marker is missing, IndexOf gives -1 and the cut
                            // starts at index 7.
                            int nameStartIndex = tagName.IndexOf("+LF/tag/") + 8;

                            PropertyCollection lPropertyCollection = new PropertyCollection();
                            foreach (PropValue propValue in propResp.PropStat[0].Props)
                            {
                                // With several props in the response, the last one's parsed value
                                // is kept.
                                lPropertyCollection.languages = DeserializeFromString(propValue.Value);
                            }
                            // Add throws on a duplicate name, and the catch then ends the loop,
                            // keeping the names added so far.
                            tagProperties.Add(tagName.Substring(nameStartIndex), lPropertyCollection);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
                m_tagProperties = tagProperties;
            }
            return m_tagProperties;
        }

        public void ClearTagProperties()
        {
            m_tagProperties = null;
        }
        /// <summary>
        /// Same flow as GetTagProperties over templates; the name follows "+LF/pset/", whose length
        /// is 9.
        /// </summary>
        public Dictionary<string, PropertyCollection> GetTemplateProperties(WARepository repo)
        {
            if (m_templateProperties == null)
            {
                Dictionary<string, PropertyCollection> templateProperties = new Dictionary<string, PropertyCollection>();
                try
                {
                    var props = new List<PropValue>();
                    props.Add(new PropValue() { Name = "LF:Name", Namespace = "http://obnevio.com/namespaces/cr/fields/" });

                    var responses = Template.GetExtendedProperties(props, repo.Session);                    // This request will throw an exception if the session doesn't have the privilege to see the property
                    foreach (PropResponse propResp in responses)
                    {
                        if (propResp.PropStat[0].Status.Contains("200"))
                        {
                            string templateName = HttpUtility.UrlDecode(propResp.Href);
                            int nameStartIndex = templateName.IndexOf("+LF/pset/") + 9;

                            PropertyCollection lPropertyCollection = new PropertyCollection();
                            foreach (PropValue propValue in propResp.PropStat[0].Props)
                            {
                                lPropertyCollection.languages = DeserializeFromString(propValue.Value);
                            }
                            templateProperties.Add(templateName.Substring(nameStartIndex), lPropertyCollection);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
                m_templateProperties = templateProperties;
            }
            return m_templateProperties;
        }

        public void ClearTemplateProperties()
        {
            m_templateProperties = null;
        }
        /// <summary>
        /// Same flow as GetTagProperties over fields; the name follows "+LF/prop/", whose length is
        /// 9.
        /// </summary>
        public Dictionary<string, PropertyCollection> GetFieldProperties(WARepository repo)
        {
            if (m_fieldProperties == null)
            {
                Dictionary<string, PropertyCollection> fieldProperties = new Dictionary<string, PropertyCollection>();
                try
                {
                    var props = new List<PropValue>();
                    props.Add(new PropValue() { Name = "LF:Name", Namespace = "http://obnevio.com/namespaces/cr/fields/" });

                    var responses = Field.GetExtendedProperties(props, repo.Session);
                    // This request will throw an exception if the session doesn't have the privilege to see the property                    
                    foreach (PropResponse propResp in responses)
                    {
                        if (propResp.PropStat[0].Status.Contains("200"))
                        {
                            string name = HttpUtility.UrlDecode(propResp.Href);
                            int nameStartIndex = name.IndexOf("+LF/prop/") + 9;

                            PropertyCollection lPropertyCollection = new PropertyCollection();
                            foreach (PropValue propValue in propResp.PropStat[0].Props)
                            {
                                lPropertyCollection.languages = DeserializeFromString(propValue.Value);
                            }
                            fieldProperties.Add(name.Substring(nameStartIndex), lPropertyCollection);
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
                m_fieldProperties = fieldProperties;
            }
            return m_fieldProperties;
        }

        public void ClearFieldProperties()
        {
            m_fieldProperties = null;
        }

        /// <summary>
        /// Returns the cached watermarks while the document's ETag is unchanged and refreshes their
        /// last read time. Example: cached under etag "5" for document 12; a call with ETag "5"
        /// reuses it, one with ETag "6" reads the watermarks again and replaces the entry.
        /// </summary>
        public TagWatermarkCollection GetDocumentTagWatermarks(DocumentInfo doc)
        {
            DocumentTagWatermarkInfo info = null;
            if (m_documentTagWatermarkCache.TryGetValue(doc.Id, out info) && info != null && info.etag == doc.ETag)
            {
                info.lastAccessed = DateTime.Now;
                return info.tagWatermarks;
            }
            // Read from the document when there is no entry or its etag is stale; the new entry
            // overwrites any old one for the same id.
            TagWatermarkCollection tagWatermarks = doc.GetTagWatermarks();
            m_documentTagWatermarkCache[doc.Id] = new DocumentTagWatermarkInfo()
            {
                etag = doc.ETag,
                tagWatermarks = tagWatermarks,
                lastAccessed = DateTime.Now
            };
            return tagWatermarks;
        }

        public void ClearTagWatermarkCache()
        {
            m_documentTagWatermarkCache.Clear();
        }

        public WordLocationCache WordLocationCache
        {
            get
            {
                if (m_WordLocationCache == null)
                {
                    m_WordLocationCache = new WordLocationCache();
                }
                return m_WordLocationCache;
            }
        }

        public SingleEntryListingCache SingleEntryListingCache
        {
            get
            {
                if (m_SingleEntryListingCache == null)
                {
                    m_SingleEntryListingCache = new SingleEntryListingCache();
                }
                return m_SingleEntryListingCache;
            }
        }

        public BreadcrumbCache BreadcrumbCache
        {
            get
            {
                if (m_BreadcrumbCache == null)
                {
                    m_BreadcrumbCache = new BreadcrumbCache();
                }
                return m_BreadcrumbCache;
            }
        }

        public WXGroupWatermarks WXGroupWatermarks
        {
            get
            {
                if (m_WXGroupWatermarks == null)
                {
                    m_WXGroupWatermarks = new WXGroupWatermarks();
                }
                return m_WXGroupWatermarks;
            }
        }
        /// <summary>
        /// Calls Init first, so after a Clear the image cache is rebuilt before it is returned.
        /// </summary>
        public WAImageCache DocumentImageCache
        {
            get
            {
                Init();
                return m_DocumentImageCache;
            }
        }
        /// <summary>
        /// Gets the page cache, creating it on first use.
        /// </summary>
        public PageCache GetPageCache(WARepository repo)
        {
            // Built with the repo of the first caller after construction or Clear, and trimmed by
            // TrimCache.
            if (m_PageCache == null)
            {
                m_PageCache = new PageCache(repo);
            }
            return m_PageCache;
        }

        /// <summary>
        /// Provides thread synchronized access to the bitmap cache.
        /// </summary>
        public BitmapCache BitmapCache
        {
            get
            {
                // Init runs first, so a cache disposed and nulled by Clear is rebuilt on the next
                // read.
                Init();
                return m_BitmapCache;
            }
        }

        /// <summary>
        /// data that represents the business processes that this user has permission to see or run.
        /// </summary>
        public BusinessProcessPermissionCache GetBusinessProcessPermissionCache(WARepository repo)
        {
            // The permission cache is built on GetBusinessProcessCache, so asking for it also
            // creates the process cache.
            if (m_BusinessProcessPermissionCache == null)
            {
                m_BusinessProcessPermissionCache = new BusinessProcessPermissionCache(GetBusinessProcessCache(repo));
            }
            return m_BusinessProcessPermissionCache;
        }
        /// <summary>
        /// Contains the list of business processes with their definitions.
        /// </summary>
        public BusinessProcessCache GetBusinessProcessCache(WARepository repo)
        {
            if (m_BusinessProcessCache == null)
            {
                m_BusinessProcessCache = new BusinessProcessCache(repo);
            }
            return m_BusinessProcessCache;
        }

        /// <summary>
        /// Built once from the user's settings and a client pointed at the configured scheduler
        /// name and port; it is held until Clear, so later setting changes reach it only after a
        /// Clear.
        /// </summary>
        public OcrManager GetOcrManager(WARepository repo)
        {
            if (m_ocrManager == null)
            {
                WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);

                IDistributedComputingClusterSettings dccSettings = WAConfigHelper.GetConfiguration().DistributedComputingClusterSettings;
                BasicNodeAddress schedulerAddress = new BasicNodeAddress(dccSettings.SchedulerName, dccSettings.PortNumber);
                IDpsClient dpsClient = DpsClientFactory.CreateClient(schedulerAddress);

                m_ocrManager = new OcrManager(userSettings, schedulerAddress, dpsClient);
            }
            return m_ocrManager;
        }

        /// <summary>
        /// This contains the Named folder suggestions
        /// </summary>
        /// <returns></returns>
        public FolderSuggestionManager FolderSuggestionManager
        {
            get
            {
                if (m_folderSuggestionManager == null)
                {
                    m_folderSuggestionManager = new FolderSuggestionManager();
                }
                return m_folderSuggestionManager;
            }
        }

        /// <summary>
        /// A method to return the Classification Levels. If the classification levels is not initialized,
        /// initializ the levels and return.
        /// </summary>
        /// <returns></returns>
        public List<ClassificationLevelInfo> GetClassificationLevels(WARepository repo)
        {
            // Double-checked locking: the unlocked test is the fast path, and the list is read
            // again inside the lock so a thread that waited returns the list another thread just
            // built.
            if (m_classificationLevels == null)
            {

                using (LockWrapper l = new LockWrapper(m_classificationLevelLock))
                {
                    List<ClassificationLevelInfo> existingLevels = m_classificationLevels;
                    if (existingLevels != null)
                    {
                        return existingLevels;
                    }
                    //create the classification levels dictionary
                    List<ClassificationLevelInfo> classificationLevels = new List<ClassificationLevelInfo>();

                    // When the hidden-feature setting hides classification levels, an empty list
                    // is cached, so callers get an empty list rather than null.
                    bool hideClassificationLevels = HiddenFeatures.GetHiddenFeatures().HideClassificationLevels;
                    if (!hideClassificationLevels)
                    {
                        //Read the classification levels
                        using (ClassificationLevelInfoReader reader = ClassificationLevel.Enum(repo.Session))
                        {
                            foreach (ClassificationLevelInfo classificationLevelInfo in reader)
                            {
                                //Add the info to the classification levels list.
                                classificationLevels.Add(classificationLevelInfo);
                            }
                        }

                    }
                    m_classificationLevels = classificationLevels;
                    return classificationLevels;

                }
            }
            return m_classificationLevels;
        }

        /// <summary>
        /// Created on first use and disposed by Clear, which nulls it so the next read creates a
        /// new one.
        /// </summary>
        internal StreamingFileManager StreamingFileManager
        {
            get
            {
                if (m_streamingFileManager == null)
                {
                    m_streamingFileManager = new StreamingFileManager();
                }
                return m_streamingFileManager;
            }
        }
        Dictionary<string, string> m_domains;
        /// <summary>
        /// Builds a map from a display name to its search key. Directory domains map to themselves,
        /// and each data source other than "lfds" (case-insensitive) maps to "LDAP:" plus its name,
        /// e.g. "Sales" to "LDAP:Sales". Each source is read in its own try, so a failure in one
        /// keeps the other's entries; a duplicate name makes Add throw, which ends that source's
        /// loop.
        /// </summary>
        private void InitDomains(WARepository repo)
        {
            if (m_domains == null)
            {
                m_domains = new Dictionary<string, string>();
                try
                {
                    foreach (string domain in ActiveDirectoryAccountCache.GetAllDomains(false))
                    {
                        //Domains will be stored as their forest domain names in the repository,
                        //so the key and value will be the same
                        m_domains.Add(domain, domain);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
                try
                {
                    foreach (string LDAP in LFLDAPQuery.LDAPDataSource(repo))
                    {
                        //Remove lfds since we don't want to search there
                        if (string.Compare(LDAP.ToLower(), "lfds") != 0)
                        {
                            m_domains.Add(LDAP, "LDAP:" + LDAP);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }
            }
        }

        /// <summary>
        /// Built on the first call and held until Clear.
        /// </summary>
        public Dictionary<string, string> GetDomains(WARepository repo)
        {
            InitDomains(repo);
            return m_domains;
        }

        /// <summary>
        /// The starred area is fetched or created once, then held until Clear.
        /// </summary>
        public UserAreaInfo GetStarredEntries(WARepository repo)
        {
            if (m_StarredEntries == null)
            {
                m_StarredEntries = StarredEntries.GetOrCreateStarredArea(repo);
            }
            return m_StarredEntries;
        }

        private UserAreaInfo m_StarredEntries;

        /// <summary>
        /// The recent documents area is fetched or created on the first call and reused afterwards.
        /// </summary>
        public UserAreaInfo GetRecentDocuments(WARepository repo)
        {
            if (m_RecentDocuments == null)
            {
                m_RecentDocuments = RecentEntries.GetOrCreateRecentDocumentsArea(repo);
            }
            return m_RecentDocuments;
        }

        private UserAreaInfo m_RecentDocuments;

        /// <summary>
        /// The recent folders area is fetched or created on the first call and reused afterwards.
        /// </summary>
        public UserAreaInfo GetRecentFolders(WARepository repo)
        {
            if (m_RecentFolders == null)
            {
                m_RecentFolders = RecentEntries.GetOrCreateRecentFoldersArea(repo);
            }
            return m_RecentFolders;
        }

        private UserAreaInfo m_RecentFolders;

        /// <summary>
        /// Not cached: each call builds a new WATools from the repo and the user's current
        /// settings.
        /// </summary>
        public WATools GetWATools(WARepository repo)
        {
            return new WATools(repo, repo.SettingsCache.GetUserSettings(repo, true));
        }

        private ConcurrentDictionary<string, bool> m_hasCloudRoleDict = new ConcurrentDictionary<string, bool>();
        /// <summary>
        /// Each role string is answered once and cached until Clear. A role counts as held when any
        /// roles claim on the current request's claims identity contains it as a substring, so
        /// "Admin" also matches "SiteAdmin". An identity that is not a ClaimsIdentity caches false.
        /// An exception, such as having no current HTTP context, is logged and returns false
        /// without caching.
        /// </summary>
        public bool HasCloudRole(string roleValue)
        {
            if (m_hasCloudRoleDict.TryGetValue(roleValue, out bool hasRole))
            {
                return hasRole;
            }

            try
            {
                hasRole = false;
                var claimType = "http://obnevio.com/identity/claims/catalyst/roles";
                if (HttpContext.Current.User.Identity is ClaimsIdentity identity)
                {
                    hasRole = identity.Claims.Where(claim => claim.Type == claimType).Any(claim => claim.Value.Contains(roleValue));
                }

                m_hasCloudRoleDict[roleValue] = hasRole;
                return hasRole;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
            }
            return false;
        }

        /// <summary>
        /// -1 marks the everyone-level minimum as not yet read; Clear and
        /// ResetGroupWatermarkIntensity set it back.
        /// </summary>
        private int m_minimumWatermarkIntensity = -1;
        /// <summary>
        /// Gets the group watermark intensity based on group settings and the user settings. We take the maximum of the two.
        /// </summary>
        /// <param name="repo">The associated repository for the current session.</param>
        /// <returns>Group watermark intensity.</returns>
        public int GetGroupWatermarkIntensity(WARepository repo)
        {
            WAUserSettings userSettings = repo.SettingsCache.GetUserSettings(repo, true);
            if (m_minimumWatermarkIntensity == -1)
            {
                //if two different sessions run this code concurrently, it's possible that we'll end up setting m_minimumWatermarkIntensity twice,
                //but this has no functional differences from, say, getting a lock before setting this.
                string minimumIntensityLevel = userSettings.GetEveryoneAttribute("[Settings]MinimumWatermarkIntensity");
                // TryParse writes 0 into the field when parsing fails, so the else branch sets the
                // hosted default again.
                m_minimumWatermarkIntensity = HostedDefaults.GetHostedDefaults().WatermarkIntensity;
                if (!string.IsNullOrEmpty(minimumIntensityLevel) && int.TryParse(minimumIntensityLevel, out m_minimumWatermarkIntensity))
                {
                    m_minimumWatermarkIntensity = Math.Min(m_minimumWatermarkIntensity, 100);
                }
                else
                {
                    m_minimumWatermarkIntensity = HostedDefaults.GetHostedDefaults().WatermarkIntensity;
                }
            }
            string level = userSettings.GetUserAttribute("[Settings]WatermarkIntensity", true);
            int intensity = HostedDefaults.GetHostedDefaults().WatermarkIntensity;
            // Same parsing as the minimum: a failed TryParse leaves 0 in intensity, and the else
            // branch restores the hosted default.
            if (!string.IsNullOrEmpty(level) && int.TryParse(level, out intensity))
            {
                intensity = Math.Min(intensity, 100);
            }
            else
            {
                intensity = HostedDefaults.GetHostedDefaults().WatermarkIntensity;
            }
            return Math.Max(m_minimumWatermarkIntensity, intensity);
        }
        /// <summary>
        /// ASP session id of the repository given to the constructor.
        /// </summary>
        public string SessionID
        {
            get { return m_repo.ASPSessionID; }
        }
        #endregion
    }
}
