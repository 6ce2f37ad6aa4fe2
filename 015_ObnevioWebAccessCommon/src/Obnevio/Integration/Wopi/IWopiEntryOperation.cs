/*
 * Contract for looking up a document by id, copying a document under a new name and parent, and
 * naming a document version.
 */
using System.Web;
using Obnevio.RepositoryAccess;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiEntryOperation
    {
        DocumentInfo GetDocumentInfo(int docId);
        int CopyAsNewDocument(DocumentInfo originalDocument, string newDocName, int newParent, EntryNameOption flag, out string suggestedName);
        string GetDocumentVersionName(string name, int version);
    }
}
