// Stand-in for the repository client SDK: annotation look-ups. The store keeps no annotations, so none is found.
namespace Obnevio.RepositoryAccess
{
    public static class Annotation
    {
        /// <summary>The annotation of that id on a page of a document; throws ObjectNotFoundException when there is none.</summary>
        public static object GetInfo(int documentId, long pageId, int annotationId, ISession session)
        {
            Entry.GetEntryInfo(documentId, session);
            throw new ObjectNotFoundException("Annotation " + annotationId + " not found on page " + pageId + " of document " + documentId + ".");
        }
    }
}
