using System;
using System.Web;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Searching;
using Contracts.WebAccess;
using System.Linq;
using Obnevio.WebAccess.Common.UserSettings;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// This class is responsible for handling or services related to Saved Searches.
    /// </summary>
    public class SearchService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, ISearchService
    {
        [WAWebMethod]
        public SavedSearchItem[] GetSavedSearches(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                return SavedSearches.GetSavedSearches(context, repoName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public SavedSearchContent GetSavedSearch(string repoName, string searchname, string searchGuidString, ObjectOwnerType type, string groupSid)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);
                SavedSearchContent result = null;

                if (String.IsNullOrEmpty(searchname))
                {
                    // With no search name the method returns null before any GUID parsing, but the
                    // repository and session are still resolved first, so a missing session still
                    // throws.
                    return null;
                }

                // A missing GUID is replaced with a fresh random one, so it can never match a
                // stored search. A malformed non-empty string throws FormatException, which is
                // then standardized.
                Guid searchGuid = String.IsNullOrEmpty(searchGuidString) ? Guid.NewGuid() : new Guid(searchGuidString);

                result = SavedSearches.GetSavedSearch(repo, waSession, repoName, searchname, searchGuid, type, groupSid);

                return result;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public void RemoveSearch(string repoName, string searchName, string searchGuidString, ObjectOwnerType type, string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);

                // As in GetSavedSearch, an empty GUID string becomes a new random GUID and a badly
                // formed one throws.
                Guid searchGuid = String.IsNullOrEmpty(searchGuidString) ? Guid.NewGuid() : new Guid(searchGuidString);
                SavedSearches.RemoveSearch(repository, waSession, searchName, searchGuid, type, groupSids);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        /// <summary>
        /// this is called from the Client when there is a Drag-Drop from Workstations Scheduled-Tasks Searches
        /// </summary>
        /// <param name="searchName">Name of the Scheduled Search task</param>
        /// <param name="searchXml">SearchQuery and other options</param>
        /// <returns>
        /// True when the search is successfully saved. If unable to save, an Exception will be thrown but never false.
        /// </returns>
        [WAWebMethod]
        public bool SaveSearchXML(string repoName, string searchName, string searchXml, string searchGuidString,
            Boolean overwrite, ObjectOwnerType type, string[] groupSids, string profileName, ObjectOwnerType profileType, string[] profileGroupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);

                //create the GUID in case if the scheduled task is saved with an empty SearchGUID
                Guid searchGuid = String.IsNullOrEmpty(searchGuidString) ? Guid.NewGuid() : new Guid(searchGuidString);
                // The result is passed straight through. According to the summary, failure
                // surfaces as an exception rather than false.
                return SavedSearches.SaveSearchXML(repository, waSession, searchName, searchXml, searchGuid, overwrite, type, groupSids, profileName, profileType, profileGroupSids);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public bool EditSearch(string repoName, string searchName, string searchGuidString, ObjectOwnerType type, string[] groupSids, string newSearchName, string newSearchXml, string newProfileName, ObjectOwnerType newProfileType, string newProfileGroupSid)
        {
            try
            {
                CallTracer.GetCallTracer().TraceMethod();

                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);

                // An empty GUID string becomes a new random GUID, so the lookup relies on the
                // search name and owner instead.
                Guid searchGuid = String.IsNullOrEmpty(searchGuidString) ? Guid.NewGuid() : new Guid(searchGuidString);
                return SavedSearches.EditSearch(repository, waSession, searchName, searchGuid, type, groupSids, newSearchName, newSearchXml, newProfileName, newProfileType, newProfileGroupSid);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public bool SaveSearchOrder(string repoName, SearchOrderItem[] searchOrders)
        {
            try
            {
                CallTracer.GetCallTracer().TraceMethod();

                WARepository repository = ConnectionManager.GetRepositoryHelper(this.WASession, repoName);
                return SavedSearches.SaveSearchOrder(repository, repoName, searchOrders);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public CustomQuickSearchData[] GetCustomQuickSearchItems(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);
                return CustomQuickSearch.GetCustomQuickSearchItems(waSession, repoName);
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public bool SaveCustomQuickSearch(string repoName, string searchName, string searchData, ObjectOwnerType type, string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);

                // One GUID is shared by every group copy, so later edits and removals can find all
                // the copies through that single GUID.
                string guid = Guid.NewGuid().ToString();

                // WebAccess doesn't allow sharing at the user level but the option to share at the user level still appears in the Edit Custom Quick Search dialog.
                if (groupSids == null || groupSids.Length == 0) {
                    groupSids = new string[] {""};
                }
                // save it for all the group oids (aka ACLs) that we are supposed to share it with.
                foreach (string groupSid in groupSids.Distinct())
                {
                    CustomQuickSearchData data = new CustomQuickSearchData(searchName, searchData, guid, type, groupSid, null, true, false);
                    // A failure partway through leaves earlier groups saved and later ones
                    // unsaved; the exception is then standardized.
                    CustomQuickSearch.SaveCustomQuickSearches(waSession, repoName, data);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public bool SaveCustomQuickSearchOrder(string repoName, CustomQuickSearchOrder[] orders)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WARepository repository = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                CustomQuickSearch.SaveCustomQuickSearchOrder(repository, repoName, orders);
                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public bool RemoveCustomQuickSearch(string repoName, string guid, ObjectOwnerType type, string[] groupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebAccessSession waSession = WebAccessSession.GetSessionObject(context.Session);

                // WebAccess doesn't allow sharing at the user level but the option to share at the user level still appears in the Edit Custom Quick Search dialog.
                if (groupSids == null || groupSids.Length == 0) {
                    groupSids = new string[] { "" };
                }
                // remove for each shared group
                foreach (string groupId in groupSids)
                {
                    CustomQuickSearch.RemoveCustomQuickSearch(waSession, repoName, guid, type, groupId);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }

        [WAWebMethod]
        public bool EditCustomQuickSearch(string repoName, string guid, ObjectOwnerType type, string[] groupSids, string newSearchName, string newSearchQuery, ObjectOwnerType newType, string[] newGroupSids)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                // WebAccess doesn't allow sharing at the user level but the option to share at the user level still appears in the Edit Custom Quick Search dialog.
                if (groupSids == null || groupSids.Length == 0)
                {
                    groupSids = new string[]{""};
                }
                if (newGroupSids == null || newGroupSids.Length == 0)
                {
                    newGroupSids = new string[] { "" };
                }

                // The returned session object is discarded, and the edit below uses WASession
                // instead.
                WebAccessSession.GetSessionObject(context.Session);

                // pilot design is to remove all the references of the search and then save the
                // scheduled task all over again.
                CustomQuickSearch.EditCustomQuickSearch(this.WASession, repoName, guid, type, groupSids, newSearchName, newSearchQuery, newType, newGroupSids);

                return true;
            }
            catch (Exception ex)
            {
                throw ErrorHandler.Standardize(ex);
            }
        }
    }
}
