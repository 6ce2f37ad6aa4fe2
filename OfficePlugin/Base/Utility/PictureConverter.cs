using System.Drawing;

namespace Obnevio.OfficePlugin.Base.Utility
{
    public static class PictureConverter
    {
        /// <summary>
        /// The icon for a ribbon control, or scaled to 16x16 for a menu entry.
        /// </summary>
        public static object GetImage(Image image, bool menuImage = false)
        {
            if (image == null || !menuImage || image.Width == 16)
                return image;
            return new Bitmap(image, 16, 16);
        }
    }
}
