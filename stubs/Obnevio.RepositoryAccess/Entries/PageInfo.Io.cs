// Stand-in for the repository client SDK: the page members the web app's export uses.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class PageInfo
    {
        /// <summary>Bits per pixel of the page image (1 for black and white); 0 without an image.</summary>
        public int ImageDepth
        {
            get
            {
                if (!HasImage)
                    return 0;
                using (Stream s = ReadPagePart(PagePart.Normal))
                using (Image image = Image.FromStream(s, false, false))
                {
                    return Image.GetPixelFormatSize(image.PixelFormat);
                }
            }
        }

        /// <summary>The annotations of the page the session may see (the store's, as the older API keeps them), each of its kind.</summary>
        public IList<object> GetAnnotations()
        {
            Session session = m_document.Session;
            return session.Store.Read(data => Store.Annotations.OfPage(data, session, m_document.Id, Id)).Select(a => (object)AnnotationBase.From(a)).ToList();
        }
    }
}
