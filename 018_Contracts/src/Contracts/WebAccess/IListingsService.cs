using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Searching;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Folder, recycle bin, shared, starred, records and search result listings.
    /// </summary>
    interface IListingsService
    {
        EntryListingDatum2 GetSimpleListing(string repoName, int folderId, bool includeDocuments, bool includeShortcuts, bool includeFolders);
        EntryListingDatum2 GetFolderListing(string repoName, int folderId, int start, int count, int listingid, Contracts.WebAccess.SortColumn[] sortColumns, string listingFilter, string[] extraSysCols);
        EntryListingDatum2 GetRecycleBinFolderListing(string repoName, int folderId, int start, int count, int listingid, Contracts.WebAccess.SortColumn[] sortColumns);
        EntryListingDatum2 GetDocsInUseFolderListing(string repoName, int start, int count, Contracts.WebAccess.SortColumn[] sortColumns, string[] extraSysCols);
        EntryListingDatum2 GetSharedListing(string repoName, int start, int count, int listingid, Contracts.WebAccess.SortColumn[] sortColumns, int shareFilterOption);
        EntryListingDatum2 GetStarredEntriesFolderListing(string repoName, int start, int count, Contracts.WebAccess.SortColumn[] sortColumns, string[] extraSysCols);
        EntryListingDatum2 GetRecordsViewListing(string repoName, int start, int count, Contracts.WebAccess.SortColumn[] sortColumns, string subviewname, bool forceRmRefresh, string listingFilter, string[] extraSysCols);
        object GetNextPrevEntry(string repoName, int folderId, int listingId, int currDocId, string entryName, string searchHandle, int currRowNumber);
        SearchListingDatum2 GetSearchResultListing(string repoName, string searchHandle, int start, int count, int listingId, Contracts.WebAccess.SortColumn[] sortColumns, bool allowRankedSearchResultListing, string[] extraSysCols);
        string RunSearch(string repoName, string searchSyntax, string dateFormat, bool allowRankedSearchResultListing, string searchXml, string serializedQuickSearch);
        string RunSearchInRecycleBin(string repoName, string searchSyntax, string dateFormat);
        bool CancelSearch(string repoName, string searchHandle);
        int[] GetPathToRoot(string repoName, int folderId, int start, int rootid);
        bool CancelRecordsSearch(string repoName);
        ContextHitListingDatum GetContextHitListing(string repoName, int entryId, int count, int start, string search, string searchhandle);
        SNHistoryListingDatum StickyNoteHistoryListing(string repoName, int documentId, string strPageId, string SNoteID);
    }
}
