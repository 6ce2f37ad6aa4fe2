// Stand-in for the repository client SDK: a page's id under the newer API's name, its rotation, the version tag of its image, its text and annotations.
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class PageInfo : IPageInfo
    {
        public long PageId { get { return m_page.PageId; } }

        /// <summary>The page's rotation in degrees; the store keeps pages as they were stored.</summary>
        public int Rotation { get { return 0; } }

        /// <summary>Changes when the page image changes.</summary>
        public string ImageETag
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2:x}", m_page.PageId, m_page.ImageSize, m_document.LastModifiedTime.Ticks); }
        }

        /// <summary>The file in the store that holds a part of the page (image, or text).</summary>
        internal string PartFilePath(PagePart part)
        {
            return PartPath(part);
        }

        public long TextDataSize
        {
            get { return m_page.HasText ? new System.IO.FileInfo(PartPath(PagePart.Text)).Length : 0; }
        }

        /// <summary>The page text, or null when the page has none.</summary>
        public System.IO.TextReader ReadTextPagePart()
        {
            return m_page.HasText ? new System.IO.StreamReader(ReadPagePart(PagePart.Text), System.Text.Encoding.UTF8) : null;
        }

        public AnnotationBase GetAnnotation(int annotationId)
        {
            return (AnnotationBase)Annotation.GetInfo(m_document.Id, (long)m_page.PageId, annotationId, m_document.Session);
        }
    }
}
