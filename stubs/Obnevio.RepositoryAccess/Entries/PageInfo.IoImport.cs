// Stand-in for the repository client SDK: removing an annotation from a page.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class PageInfo
    {
        /// <summary>Removes the page's annotation with the id at once (needs the right to annotate).</summary>
        public void DeleteAnnotation(int annotationId)
        {
            int entryId = m_document.Id, pageId = Id;
            m_document.Session.Store.Write(data => Annotations.Save(data, m_document.Session, entryId, pageId, Enumerable.Empty<AnnotationRecord>(), new[] { annotationId }));
        }
    }
}
