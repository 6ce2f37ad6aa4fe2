using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.Web.SessionState;
using Web.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Javascript Handler for Bread Crumb object
    /// <remarks>
    /// These classes support JSON style calling from the javascript using an AJAX XMLHTTP request
    /// There is a base JavaScript Fake class and an similarly namedAJAX?.js file (search for BreadCrumbService)
    /// which allow the javascript to create what appears to be a LocalScript object but a proxy object behind
    /// the covers actually does HTTP POST calls to this very class.
    /// 
    /// The javascript requests a function by calling a function on the LocalProxy object and the POST done by the BaseLocaProxy class
    /// has the function name as the URL, the arguments as a JSON serialized dictionary, and specificially tells what object we are working with (
    /// a custom class that inherits from System.Web.IHttpHandler.  We just need to make sure the funciton has a WAWebMethod attribute to it.  The
    /// function is called and the return (or exception) is sent back to javascript as a JSON serialized dictionary.
    /// </remarks>
    /// </summary>
    public class BreadCrumbService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState , Contracts.WebAccess.IBreadCrumbService
    {
        /// <summary>
        /// Javascript callable method to Given a repository name and entry id, returns the icon path for the entry
        /// </summary>
        /// <param name="repoName">Repository name</param>
        /// <param name="entryId">Entry id</param>
        /// <returns>the icon path for an entry</returns>
        [WAWebMethod]
        public string GetIconPathFromEntry(string repoName, int entryId )
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                return EntryHelper.GetIconPathFromEntry(ConnectionManager.GetRepositoryHelper(WASession, repoName), entryId, false, true);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Javascript callable method to Given a repository name and entry id, returns the path from root to the associated entry id
        /// </summary>
        /// <param name="repoName">Repository name</param>
        /// <param name="entryId">Entry id</param>
        /// <returns>Dictionary representing path nodes (breadcrumbs)</returns>
        [WAWebMethod]
        public Dictionary<string, object>[] GetPathNodesToRoot(string repoName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                return GetPathNodesToRootEnforce(repoName, entryId, false);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
        /// <summary>
        /// Javascript callable method to Given a repository name and entry id, returns the path from root to the associated entry id
        /// </summary>
        /// <param name="repoName">Repository name</param>
        /// <param name="entryId">Entry id</param>
        /// <param name="enforced">Try to enforce repo permissions</param>
        /// <returns>Dictionary representing path nodes (breadcrumbs)</returns>
        [WAWebMethod]
        public Dictionary<string, object>[] GetPathNodesToRootEnforce(string repoName, int entryId, bool enforced)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                // The cache is per repository object and lives as long as
                // BreadcrumbCache.CrumbCache.Value does. Entries are keyed by "repoName_entryId_enforced"
                // and hold the path from the root down to that entry.
                Dictionary<string, Dictionary<string, object>[]> crumbCache = repository.BreadcrumbCache.CrumbCache.Value;
                if (crumbCache == null)
                {
                    // Creation happens outside any lock, so two concurrent first calls may each
                    // install a dictionary and one of them is lost; that only costs cache hits.
                    repository.BreadcrumbCache.CrumbCache.Value = crumbCache = new Dictionary<string, Dictionary<string, object>[]>();
                }
                // The key includes "enforced", so paths built with and without enforcement are
                // kept apart.
                string cacheKey = string.Format("{0}_{1}_{2}", repoName, entryId, enforced);

                using (var lockObj = Lock.GetReaderLock(repository.BreadcrumbCache.CrumbCacheLock))
                {
                    Dictionary<string, object>[] cachedCrumbs = null;
                    if (crumbCache.TryGetValue(cacheKey, out cachedCrumbs))
                    {
                        // The cached array is handed out as is, shared between callers.
                        return cachedCrumbs;
                    }
                }

                List<Dictionary<string, object>> retVal = new List<Dictionary<string, object>>();

                // -1 is treated as the recycle bin, which has no parent chain.
                if (entryId == -1)
                {
                    Dictionary<string, object> recycleBinEntry = new Dictionary<string, object>();
                    recycleBinEntry.Add("id", -1);
                    recycleBinEntry.Add("label", StringTable.GetString("RECYCLE_BIN"));
                    recycleBinEntry.Add("iconPath", "assets/images/icons/recycle.gif");
                    retVal.Add(recycleBinEntry);
                }
                else if (entryId == 1)
                {
                    // handle it directly for efficiency
                    Dictionary<string, object> rootEntry = new Dictionary<string, object>();
                    rootEntry.Add("id", 1);
                    rootEntry.Add("label", repoName);
                    rootEntry.Add("folder", true);
                    string iconPath = "assets/images/icons/repository.gif";
                    rootEntry.Add("iconPath", iconPath);
                    retVal.Add(rootEntry);
                }
                else
                {
                    bool haveManageRepoPriv = repository.SessionAdapter.HasAnyPrivileges(Privileges.ManageRepository);
                    EntryListingSettings entryListingSettings = new EntryListingSettings();
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_ENTRY_ID);
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_PARENT_ENTRY_ID);
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_ENTRY_TYPE);
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_FULL_PATH);
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_DISPLAY_NAME);
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_ICON_NAME);
                    entryListingSettings.AddColumn(SystemColumn.CORE_COL_INTERNAL_APPLINK);

                    // Without ManageRepository the attributes column is needed for the visibility
                    // test in the loop.
                    if (!haveManageRepoPriv)
                    {
                        entryListingSettings.AddColumn(SystemColumn.CORE_COL_ATTRIBUTES);
                    }

                    bool cacheContainsParentEntries = false;

                    // Walks up from the entry, collecting nodes leaf first, until it reaches the
                    // root, hits a cached ancestor, meets an entry it cannot see, or a lookup
                    // fails.
                    while (entryId != 1)
                    {
                        try
                        {
                            SingleEntryListing listing = repository.SingleEntryListingCache.RetrieveGenericEntryListing(repository, entryId, entryListingSettings, enforced);
                            int parentEntryId = (int)listing.GetDatum(1, SystemColumn.CORE_COL_PARENT_ENTRY_ID);
                            EntryType entryType = (EntryType)listing.GetDatum(1, SystemColumn.CORE_COL_ENTRY_TYPE);
                            string fullPath = listing.GetDatumAsString(1, SystemColumn.CORE_COL_FULL_PATH);

                            // Attribute bit 1 clear stops the walk without the root, so the path
                            // is cut at the first entry without that bit.
                            if (!haveManageRepoPriv &&
                                ((int)listing.GetDatum(1, SystemColumn.CORE_COL_ATTRIBUTES) & 1) == 0)
                            {
                                break;
                            }

                            Dictionary<string, object> entryObject = new Dictionary<string, object>();
                            entryObject.Add("id", entryId);
                            entryObject.Add("label", fullPath);
                            entryObject.Add("folder", entryType == EntryType.Folder);
                            string iconPath = EntryHelper.GetIconPathFromEntry(repository, entryId, false, false, false, listing);
                            entryObject.Add("iconPath", iconPath);
                            retVal.Add(entryObject);

                            cacheKey = string.Format("{0}_{1}_{2}", repoName, parentEntryId, enforced);

                            using (var lockObj = Lock.GetReaderLock(repository.BreadcrumbCache.CrumbCacheLock))
                            {
                                Dictionary<string, object>[] cachedCrumbs = null;
                                if (crumbCache.TryGetValue(cacheKey, out cachedCrumbs))
                                {
                                    // Cached paths are stored root first, and retVal is still leaf
                                    // first at this point, so the cached path is reversed before
                                    // it is appended.
                                    List<Dictionary<string, object>> cachedCrumbsList = new List<Dictionary<string, object>>(cachedCrumbs);
                                    cachedCrumbsList.Reverse();
                                    retVal.AddRange(cachedCrumbsList);
                                    cacheContainsParentEntries = true;
                                    break;
                                }
                            }

                            entryId = parentEntryId;
                        }
                        catch (Exception)
                        {
                            // we just ignore orphan entries that we don't have access to
                            break;
                        }
                    }

                    // The root is added only if the walk reached it by itself; a cached ancestor
                    // path already includes it.
                    if (entryId == 1 && !cacheContainsParentEntries)
                    {
                        Dictionary<string, object> rootEntry = new Dictionary<string, object>();
                        rootEntry.Add("id", 1);
                        rootEntry.Add("label", repoName);
                        rootEntry.Add("folder", true);
                        rootEntry.Add("iconPath", EntryHelper.GetIconPathFromEntry(repository, entryId));
                        retVal.Add(rootEntry);
                    }

                    // Turns the leaf-first list into root first, which is the order callers and
                    // the cache expect.
                    retVal.Reverse();
                }

                // Every prefix is cached under its last entry, e.g. path [1, 5, 9] stores
                // "r_1_e"→[1], "r_5_e"→[1,5] and "r_9_e"→[1,5,9]. A truncated path is cached as well,
                // under each of its ids.
                for (int i = 0; i < retVal.Count; i++)
                {
                    int id = (int)retVal[i]["id"];
                    cacheKey = string.Format("{0}_{1}_{2}", repoName, id, enforced);
                    // ContainsKey runs under the writer lock, so only the first writer stores
                    // the prefix.
                    using (var lockObj = Lock.GetWriterLock(repository.BreadcrumbCache.CrumbCacheLock))
                    {
                        if (!crumbCache.ContainsKey(cacheKey))
                        {
                            crumbCache[cacheKey] = retVal.GetRange(0, i + 1).ToArray();
                        }
                    }
                }

                return retVal.ToArray();

            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
        
    }
}
