// Stand-in for the repository client SDK: static document lookups.
namespace Obnevio.RepositoryAccess
{
    public static partial class Document
    {
        public static DocumentInfo GetDocumentInfo(int documentId, ISession session)
        {
            DocumentInfo document = Entry.GetEntryInfo(documentId, session) as DocumentInfo;
            if (document == null)
                throw new ObjectNotFoundException("Document " + documentId + " not found.");
            return document;
        }
    }
}
