/*
 * Declares internal navigation calls for picking entries: breadcrumbs, type-filtered folder
 * listings, folder and name lookups, and path suggestions capped by maxSuggestions.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IEntryPickerService
    {
        BreadcrumbResult GetBreadCrumb(string repoName, int folderId);
        ListingResponse GetEntryListing(string repoName, int folderId, string typeFilter);
        EntryPickerEntry GetFolder(string repoName, int folderId);
        string GetEntryName(string repoName, int entryId);
        EntrySuggestion[] GetFolderSuggestions(string repoName, string path, int maxSuggestions);
    }
}
