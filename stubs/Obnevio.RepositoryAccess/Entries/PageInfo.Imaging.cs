// Stand-in for the repository client SDK: a page's id under the newer API's name, its rotation and the version tag of its image.
using System.Globalization;

namespace Obnevio.RepositoryAccess
{
    public partial class PageInfo
    {
        public long PageId { get { return m_page.PageId; } }

        /// <summary>The page's rotation in degrees; the store keeps pages as they were stored.</summary>
        public int Rotation { get { return 0; } }

        /// <summary>Changes when the page image changes.</summary>
        public string ImageETag
        {
            get { return string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2:x}", m_page.PageId, m_page.ImageSize, m_document.LastModifiedTime.Ticks); }
        }
    }
}
