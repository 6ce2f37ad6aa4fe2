// Stand-in for the repository client SDK: annotation look-ups, in the store's annotation records (as the older API keeps them).
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Annotation
    {
        /// <summary>The annotation of that id on a page (by page id) of a document; ObjectNotFoundException when the user sees none.</summary>
        public static object GetInfo(int documentId, long pageId, int annotationId, ISession session)
        {
            Session s = Entries.Of(session);
            AnnotationRecord record = s.Store.Read(data => Annotations.OfPage(data, s, documentId, (int)pageId).FirstOrDefault(a => a.Id == annotationId));
            if (record == null)
                throw new ObjectNotFoundException("Annotation " + annotationId + " not found on page " + pageId + " of document " + documentId + ".");
            return AnnotationBase.From(record);
        }

        /// <summary>The annotation of that id on a page (by page number) of a document.</summary>
        public static object GetInfo(int documentId, int pageNumber, int annotationId, ISession session)
        {
            Session s = Entries.Of(session);
            int pageId = s.Store.Read(data =>
            {
                PageRecord page = Entries.GetVisible(data, s, documentId).Pages.FirstOrDefault(p => p.PageNumber == pageNumber);
                if (page == null)
                    throw new ObjectNotFoundException("Page " + pageNumber + " not found in document " + documentId + ".");
                return page.PageId;
            });
            return GetInfo(documentId, (long)pageId, annotationId, session);
        }
    }
}
