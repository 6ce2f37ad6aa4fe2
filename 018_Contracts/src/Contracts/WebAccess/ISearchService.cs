using System;
using Obnevio.WebAccess.Common.Searching;
using Obnevio.WebAccess.Common.UserSettings;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Saved searches and custom quick searches.
    /// </summary>
    interface ISearchService
    {
        SavedSearchItem[] GetSavedSearches(string repoName);
        SavedSearchContent GetSavedSearch(string repoName, string searchname, string searchGuidString, ObjectOwnerType type, string groupSid);
        void RemoveSearch(string repoName, string searchName, string searchGuidString, ObjectOwnerType type, string[] groupSids);
        bool SaveSearchXML(string repoName, string searchName, string searchXml, string searchGuidString, Boolean overwrite, ObjectOwnerType type, string[] groupSids, string profileName, ObjectOwnerType profileType, string[] profileGroupSids);
        bool EditSearch(string repoName, string searchName, string searchGuidString, ObjectOwnerType type, string[] groupSids, string newSearchName, string newSearchXml, string newProfileName, ObjectOwnerType newProfileType, string newProfileGroupSid);
        bool SaveSearchOrder(string repoName, SearchOrderItem[] searchOrders);
        CustomQuickSearchData[] GetCustomQuickSearchItems(string repoName);
        bool SaveCustomQuickSearch(string repoName, string searchName, string searchData, ObjectOwnerType type, string[] groupSids);
        bool SaveCustomQuickSearchOrder(string repoName, CustomQuickSearchOrder[] orders);
        bool RemoveCustomQuickSearch(string repoName, string guid, ObjectOwnerType type, string[] groupSids);
        bool EditCustomQuickSearch(string repoName, string guid, ObjectOwnerType type, string[] groupSids, string newSearchName, string newSearchQuery, ObjectOwnerType newType, string[] newGroupSids);
    }
}
