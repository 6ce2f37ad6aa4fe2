using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>The pages of a document (or of one of its versions) as read once for the viewer, by number and by id.</summary>
    public class DocumentPageCache
    {
        private readonly List<PageInfo> m_pages;

        public DocumentPageCache(WARepository repo, int docId, int version)
        {
            DocumentInfo doc = Document.GetDocumentInfo(docId, repo.Session);
            IDocumentContents contents = version > 0 ? (IDocumentContents)doc.GetVersion(version) : doc;
            m_pages = contents.GetPageInfos().OrderBy(p => p.PageNumber).ToList();
        }

        public int GetPageCount()
        {
            return m_pages.Count;
        }

        /// <summary>The page of that number (one-based); ObjectNotFoundException for a number the document does not have.</summary>
        public IPageInfo GetPage(int pageNumber)
        {
            if (pageNumber < 1 || pageNumber > m_pages.Count)
            {
                throw new ObjectNotFoundException("Page " + pageNumber + " not found.");
            }
            return m_pages[pageNumber - 1];
        }

        public IPageInfo GetPageById(long pageId)
        {
            PageInfo page = m_pages.FirstOrDefault(p => p.PageId == pageId);
            if (page == null)
            {
                throw new ObjectNotFoundException("Page " + pageId + " not found.");
            }
            return page;
        }
    }
}
