/*
 * Declares internal check-out and check-in calls for repository documents, plus counting locked
 * documents and reading check-out details. Check-in comes in several forms: against a new document
 * id, with a version comment, with labels passed as one string together with an upload token and a
 * version-tracking flag, or by replacing electronic content through an upload token.
 */
using Obnevio.WebAccess.Common;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Interface for CICO operations
    /// </summary>
    interface ICICOService
    {
        bool ChangeCheckoutComment(string repoName, int documentId, string newComment);
        bool CheckinDocNewVersion(string repoName, int documentId, int newDocumentId, string newVersionComment);
        bool CheckinDocument(string repoName, int documentId, int newDocumentId);
        bool CheckinDocumentEx(string repoName, int documentId, int newDocumentId, string comment, string labels, string uploadToken, bool enableVersionTracking);
        bool CheckinReplaceEdoc(string repoName, int documentId, string uploadManToken);
        bool CheckoutDocument(string repoName, int documentId, string comment);
        string[] GetCheckedOutDetails(string repoName, int docId, string docName);
        int GetNumLockedDocuments(string repoName);
        bool UndoCheckoutDocument(string repoName, int[] documentIds);
    }
}
