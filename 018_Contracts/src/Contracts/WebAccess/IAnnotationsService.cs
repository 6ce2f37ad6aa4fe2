/*
 * Declares internal annotation operations on document pages. It covers reading annotations;
 * registering, discarding or rolling back changes; moving annotations between pages; mapping page
 * regions to words and text; and managing stamps and annotation attachments. Pages are mostly
 * identified by a string page id. GetAnnotations uses a page number instead, and GetAnnotations2
 * uses page numbers and nullable long page ids. Rectangle-based calls take coordinates in top,
 * left, bottom, right order, so argument order matters when calling them.
 */
using System.Collections.Generic;
using System.Drawing;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    interface IAnnotationsService
    {
        string SaveAnnotationProperties(string repoName, int documentId, string pageIds, string annotationIds, Dictionary<string, object> changes);
        CreateStampResponse CreateStamp(string repoName, CreateStampParams param);
        bool DeleteAttachmentFileByToken(string repoName, string token);
        void DiscardAnnotationChanges(string repoName, int documentId, string strPageId);
        AnnotationDisplayInfo[] GetAllAnnotations(string repoName, int documentId, int versionNum);
        MoreAnnotationInfo GetAnnotationDefaults(string repoName, int annType);
        HashSet<string> GetAnnotationPages(string repoName, int documentId);
        AnnotationInfo[] GetAnnotations(string repoName, int documentId, int versionNum, int pageNum);
        /// <summary>
        /// Takes an array of page numbers and an array of nullable long page ids, rather than the
        /// single page number that GetAnnotations takes.
        /// </summary>
        AnnotationInfo[] GetAnnotations2(string repoName, int documentId, int versionNum, int[] pageNums, long?[] pageIds);
        Dictionary<string, object> GetAttachmentFileToken(string repoName, int documentId, string strPageId, int annotationId);
        RectangleInfo[] GetCoveredWords(string repoName, int documentId, string strPageId, int top, int left, int bottom, int right);
        RectangleInfo[] GetCoveredWordsByStartEnd(string repoName, int documentId, string strPageId, int startPos, int endPos);
        /// <summary>
        /// Batch form of the start/end lookup: it takes an array of TextRangeInfo and returns a
        /// jagged array of rectangle arrays instead of a flat one.
        /// </summary>
        RectangleInfo[][] GetCoveredWordsByStartEndEx(string repoName, TextRangeInfo[] rangeInfos);
        string GetSelectedTextFromRect(string repoName, int documentId, string strPageId, int top, int left, int bottom, int right);
        /// <summary>
        /// Size here is System.Drawing.Size.
        /// </summary>
        Size GetStampDimensions(string repoName, int stampId, int docid);
        object GetStampListing(string repoName);
        string GetStampNameSuggestion(string repoName, string stampName, bool isPublicStamp);
        BlockAnnotationInfo GetStartEndPos(string repoName, int documentId, string strPageId, int top, int left, int bottom, int right);
        bool MoveAnnotations(string repoName, int documentId, string[] srcPageIds, int[] annIds, string dstPageId);
        bool AnyAnnotationReasons(string repoName);
        void RegisterChanges(string repoName, int documentId, string strPageId, AnnotationChangeInfo[] changes);
        /// <summary>
        /// annotationId is a string here, while GetAttachmentFileToken takes it as an int.
        /// </summary>
        bool RollbackChangesByAnnID(string repoName, int documentId, string strPageId, string annotationId);
        void UpdateRecentStamps(string repoName, string id, RGBColorInfo color);
        bool RenameStamp(string repoName, int StampID, string newName);
        bool DeleteStamp(string repoName, int StampID);
        /// <summary>
        /// Stamp content arrives through an upload token string. Rename and delete address a stamp
        /// by int id, while UpdateRecentStamps takes a string id.
        /// </summary>
        int AddStamp(string repoName, string name, bool isPublic, string fileUploadToken);
    }
}
