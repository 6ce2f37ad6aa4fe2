using System.Collections.Generic;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Exposes a web service for documents
    /// </summary>
    interface IDocumentService
    {
        /// <summary>
        /// rotationAmount is applied to every page listed in pageNums.
        /// </summary>
        bool ApplyRotation(string repoName, int documentId, int[] pageNums, int rotationAmount);
        void AdjustImage(string repoName, int documentId, Dictionary<string, ImageAdjustment> dict);
        /// <summary>
        /// Closes several open entries, identified by uid, and can save pending metadata and
        /// annotation changes first. currentUID and curPageNum describe the entry currently shown.
        /// </summary>
        void CloseEntries(string repoName, string[] uids, bool save, string currentUID, int curPageNum, MetadataChanges changes, GeneralChange[] generalchanges, AnnotationChanges[] annchanges);

        bool CloseEntry(string repoName, int documentId, bool undoCheckout);
        CopyAsNewDocumentResult CopyAsNewDocument(string repoName, int origDocumentId, string newDocName, int newParent);

        /// <summary>
        /// Pages are inserted into the target document starting at tgtPageNum. The return value is
        /// an int count or result code.
        /// </summary>
        int CopyPagesBetweenDocs(string repoName, int srcDocumentId, int[] markedPages, int tgtDocumentID, int tgtPageNum);

        //Create a new page. Used by the Paste Insert new pages operation.
        int CreateNewPage(string repoName, int documentId, int tgtPageNum);

        bool DeleteEntries(string repoName, int[] srcEntryIds);
        /// <summary>
        /// Requires an audit reason id and comment, so the deletion can be recorded with its
        /// reason.
        /// </summary>
        int DeletePages(string repoName, int documentId, int[] pageNums, int auditReasonID, string auditComment);
        
        WXDocInfo GetCurrentWXTokens(string repoName, int documentId, int version);
        
        /// <summary>
        /// When includePageInfos is false, the per-page details can be left out.
        /// </summary>
        System.Collections.IDictionary GetDocumentInfoEx(string repoName, int documentId, bool includePageInfos);
        string GetEntryFriendlyName(string repoName, int id, string subview);
        System.Collections.IDictionary GetEntryInfoById(string repoName, int entryId);
        System.Collections.IDictionary[] GetEntriesInfo(string repoName, int[] entryIds);
        System.Collections.IDictionary GetEntryInfoByPath(string repoName, string path);
        string GetIconPath(string repoName, int entryId);
        int GetEntryIDByPath(string repoName, string path);
        /// <summary>
        /// rowHint is a starting guess for where to look, which can save scanning the whole
        /// listing.
        /// </summary>
        int GetListingRowNumberByName(string repoName, int listingId, string entryName, int rowHint);

        /// <summary>
        /// Gets the validity of the first document in an image checksum
        /// </summary>
        /// <param name="repoName"></param>
        /// <param name="documentId"></param>
        /// <returns></returns>
        bool GetImageChecksumValidity(string repoName, int documentId);
        
        string GetPathByEntryId(string repoName, int id);

        int GetParentFolderID(string repoName, int entryId);
        Dictionary<string, object> GetOfficePluginParams(string repoName);
        Dictionary<string, object> GetRecentDocInfo(string repoName, int documentId);
        int GetRecordListingRowNumberByName(string repoName, string entryName, int rowHint, string subviewName);
        Dictionary<string, object> GetScanningParams(string repoName);
        /// <summary>
        /// Unlike the other calls, repoName is not the first parameter here.
        /// </summary>
        int GetSearchListingRowNumberByName(string entryName, int listingId, string repoName, int rowHint);
        SecurityResult GetSecurity(string repoName, int[] entryIds, int[] volumeIds);
        string GetTextByDocIdAndPageId(string repoName, int documentId, string strPageId, int length);
        ThumbnailDataEx[] GetThumbnails(string repoName, int documentId, int versionNum, int[] pageNums, int[] rotations);
        TrimmedTranscript GetTranscript(string repoName, int documentId, int versionNum);
        System.Collections.IDictionary GetDocumentVersionInfo(string repoName, int verNum, int documentId);
        /// <summary>
        /// Invalidates the cached listing for an entry, so the next listing reads fresh data.
        /// </summary>
        bool InvalidateListingCache(string repoName, int entryId);
        void LogWebAcceleratorError(string repoName, string error);
        /// <summary>
        /// lockEfile also locks the electronic file, and autoCheckout checks the document out while
        /// locking it.
        /// </summary>
        LockedDocumentInfo LockDocument(string repoName, int documentId, bool lockEfile, bool autoCheckout);
        LockedEntryInfo[] LockEntriesEx(string repoName, int[] documentIds);
        int MovePagesBetweenDocs(string repoName, int srcDocumentId, int[] markedPages, int tgtDocumentID, int tgtPageNum);

        /// <summary>
        /// Move pages within the same document
        /// </summary>
        /// <param name="repoName">Repository name</param>
        /// <param name="documentId">Document ID</param>
        /// <param name="pageNums">Page numbers</param>
        /// <param name="moveLocation">Destination location</param>
        /// <param name="isCopy">Indicate whether this is a copy operation. if false, it's a move operation.</param>
        /// <returns></returns>
        Dictionary<string, object> MovePagesWithinDocument(string repoName, int documentId, int[] pageNums, int moveLocation, bool isCopy);

        bool RefreshEntries(string repoName, int[] documentIds);
        System.Collections.IDictionary RefreshEntry(string repoName, int documentId, bool undoCheckout);
        Dictionary<string, object> RenameEntry(string repoName, int entryId, string newname);
        Dictionary<string, string[]> ResolveImportProfileTokens(string repoName, Dictionary<string, string[]> sources, Dictionary<string, ImportProfileItem> profiles, FieldChangeInfo[] fields, string filename);
        /// <summary>
        /// Saves metadata, general changes and annotation changes together. The current page is
        /// identified by both its number and its id.
        /// </summary>
        SaveDocumentInfo SaveEntry(string repoName, int documentId, int curPageNum, string strCurPageId, MetadataChanges changes, GeneralChange[] generalchanges, AnnotationChanges[] annchanges);
        void SetTextByDocIdAndPageId(string repoName, int documentId, string strPageId, string newText, AnnotationHelpInfo[] hints);
        /// <summary>
        /// Returns a result for each uid, while UnlockEntries returns a single flag.
        /// </summary>
        System.Array UnlockEntriesEx(string repoName, string[] uids);
        bool UnlockEntries(string repoName, string[] uids);
        bool UnlockEntry(string repoName, int documentId);

        /// <summary>
        /// Gets available email content of a document 
        /// </summary>
        /// <param name="documentId">document ID</param>
        /// <param name="length">content length</param>
        /// <returns>a dictionary containing parsed email content</returns>
        Dictionary<string, string> GetEmailPreview(string repoName, int documentId, int length);

        /// <summary>
        /// Gets a Metis token 
        /// </summary>
        /// <param name="repoName">The repository name</param>
        /// <param name="documentId">the document ID</param>
        /// <param name="version">the document version number</param>
        /// <returns>A <see cref="GetMetisTokenResult"/> containing details of the token</returns>
        GetMetisTokenResult GetMetisToken(string repoName, int documentId, string version);

        /// <summary>
        /// Gets Geo location entries
        /// </summary>
        /// <param name="repoName">The repository name</param>
        /// <param name="entryIds">The entries list</param>
        /// <returns></returns>
        EntryGeoData[] GetGeoLocation(string repoName, int[] entryIds);

        /// <summary>
        /// Update Geo location entries
        /// </summary>
        /// <param name="repoName">The repository name</param>
        /// <param name="updatedGeoData">Updated geo data</param>
        /// <returns></returns>
        bool UpdateGeoLocation(string repoName, EntryGeoData[] updatedGeoData);

        /// <summary>
        /// Gets EXIF data of a document
        /// </summary>
        /// <param name="repoName">the repository name</param>
        /// <param name="docId">the target document ID</param>
        /// <param name="versionNum">the target document version</param>
        /// <returns></returns>
        ImageExifData GetExifData(string repoName, int docId, int versionNum);
    }
}
