/*
 * Contract for a document's check-out cycle: check out with a comment, read or change that
 * comment, test persistent locks, check in or undo, each returning a bool.
 */
using System.Web;
using Obnevio.RepositoryAccess;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiCICO
    {
        bool CheckoutDocument(DocumentInfo document, string comment);
        bool GetCheckoutComment(DocumentInfo document, out string comment);
        bool IsPersistentlyLocked(DocumentInfo document);
        bool IsPersistentlyLockedByMe(DocumentInfo document);
        bool ChangeCheckoutComment(DocumentInfo document, string newComment);
        bool CheckinDocument(DocumentInfo document);
        bool UndoCheckoutDocument(DocumentInfo document);
    }
}
