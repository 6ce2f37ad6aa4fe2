// Stand-in for the repository client SDK: the thumbnails of pages with images, made from the page images as they are read.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public class PageThumbnailReader : IEnumerable<PageThumbnail>, System.IDisposable
    {
        internal const int Size = 120;
        readonly List<PageInfo> m_pages;

        internal PageThumbnailReader(IEnumerable<PageInfo> pages)
        {
            m_pages = pages.Where(p => p.HasImage).ToList();
        }

        public IEnumerator<PageThumbnail> GetEnumerator()
        {
            foreach (PageInfo page in m_pages)
                yield return Make(page);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        static PageThumbnail Make(PageInfo page)
        {
            using (Stream image = page.ReadPagePart(PagePart.Normal))
            using (Bitmap source = new Bitmap(image))
            {
                double scale = System.Math.Min(1.0, System.Math.Min((double)Size / source.Width, (double)Size / source.Height));
                int width = System.Math.Max(1, (int)System.Math.Round(source.Width * scale));
                int height = System.Math.Max(1, (int)System.Math.Round(source.Height * scale));
                using (Bitmap thumbnail = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                {
                    using (Graphics g = Graphics.FromImage(thumbnail))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.DrawImage(source, 0, 0, width, height);
                    }
                    using (MemoryStream png = new MemoryStream())
                    {
                        thumbnail.Save(png, ImageFormat.Png);
                        return new PageThumbnail(page.Id, width, height, png.ToArray());
                    }
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
