using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Web.Util
{
    /// <summary>A thumbnail picture of a given size drawn from text, for pages that have no image.</summary>
    public class Thumbnail
    {
        private readonly int m_width;
        private readonly int m_height;

        public Thumbnail(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>The text wrapped inside a white picture with a grey border, as PNG.</summary>
        public byte[] RenderTextThumbnail(string text, Color color)
        {
            using (Bitmap bitmap = new Bitmap(m_width, m_height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Font font = new Font(FontFamily.GenericSansSerif, 7f))
                using (Brush brush = new SolidBrush(color))
                {
                    g.Clear(Color.White);
                    g.DrawRectangle(Pens.Gray, 0, 0, m_width - 1, m_height - 1);
                    g.DrawString(text ?? "", font, brush, new RectangleF(3, 3, m_width - 6, m_height - 6));
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }
    }
}
