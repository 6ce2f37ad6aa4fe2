/*
 * Declares one internal call that sets the listing view mode of a folder.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    interface IListingViewModeService
    {
        void SetListingViewMode(string repoName, int folderId, ListingViewMode viewMode);
    }
}
