using System.Web.SessionState;
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Check-out and check-in of documents (CICO) for the check-out and check-in dialogs
    /// (CheckOutDocPage, CheckInDocument, CheckoutDetails), which read the lock and check-out
    /// this sets.
    /// </summary>
    public class CICOService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, ICICOService
    {
        [WAWebMethod]
        public bool ChangeCheckoutComment(string repoName, int documentId, string newComment)
        {
            return OnRepository(repoName, repo => CICO.ChangeCheckoutComment(repo, documentId, newComment));
        }

        [WAWebMethod]
        public bool CheckinDocNewVersion(string repoName, int documentId, int newDocumentId, string newVersionComment)
        {
            return OnRepository(repoName, repo => CICO.CheckinDocNewVersion(repo, documentId, newDocumentId, newVersionComment));
        }

        [WAWebMethod]
        public bool CheckinDocument(string repoName, int documentId, int newDocumentId)
        {
            return OnRepository(repoName, repo => CICO.CheckinDocument(repo, documentId, newDocumentId));
        }

        [WAWebMethod]
        public bool CheckinDocumentEx(string repoName, int documentId, int newDocumentId, string comment, string labels, string uploadToken, bool enableVersionTracking)
        {
            return OnRepository(repoName, repo => CICO.CheckinDocumentEx(repo, documentId, newDocumentId, comment, labels, uploadToken, enableVersionTracking));
        }

        [WAWebMethod]
        public bool CheckinReplaceEdoc(string repoName, int documentId, string uploadManToken)
        {
            return OnRepository(repoName, repo => CICO.CheckinReplaceEdoc(repo, documentId, uploadManToken));
        }

        [WAWebMethod]
        public bool CheckoutDocument(string repoName, int documentId, string comment)
        {
            return OnRepository(repoName, repo => CICO.CheckoutDocument(repo, documentId, comment));
        }

        [WAWebMethod]
        public string[] GetCheckedOutDetails(string repoName, int docId, string docName)
        {
            return OnRepository(repoName, repo => CICO.GetCheckedOutDetails(repo, docId, docName));
        }

        [WAWebMethod]
        public int GetNumLockedDocuments(string repoName)
        {
            return OnRepository(repoName, repo => CICO.GetNumLockedDocuments(repo));
        }

        [WAWebMethod]
        public bool UndoCheckoutDocument(string repoName, int[] documentIds)
        {
            return OnRepository(repoName, repo => CICO.UndoCheckoutDocument(repo, documentIds));
        }
    }
}
