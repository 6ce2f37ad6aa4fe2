// Stand-in for the repository client SDK: the page members the web app's export uses.
using System.Collections.Generic;
using System.Drawing;
using System.IO;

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

        /// <summary>The annotations of the page; the store keeps none.</summary>
        public IList<object> GetAnnotations()
        {
            return new List<object>();
        }
    }
}
