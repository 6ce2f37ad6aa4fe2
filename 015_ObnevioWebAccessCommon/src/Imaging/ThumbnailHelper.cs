using System.Collections.Generic;
using System.IO;
using Obnevio.Imaging;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Imaging
{
    /// <summary>Turns a page thumbnail kept by the repository into the picture the browser shows.</summary>
    internal static class ThumbnailHelper
    {
        /// <summary>The page's rotation as 0, 90, 180 or 270 degrees.</summary>
        public static int PageRotationDegrees(PageInfo page)
        {
            return ((page.Rotation % 360) + 360) % 360;
        }

        /// <summary>The thumbnail turned by the page's rotation, as PNG (the converter's quality for lossy formats).</summary>
        public static byte[] ProcessThumbnail(PageThumbnail thumbnail, int rotation, LfiImageConverter converter)
        {
            using (LfiWriteableBitmap image = new LfiWriteableBitmap(thumbnail.Data))
            using (LfiBitmapSource turned = rotation == 0 ? null : new LfiRotatedBitmap(image, rotation, LfiRotationOptions.DefaultForeground))
            using (MemoryStream png = new MemoryStream())
            {
                LfiBitmapEncoder encoder = new LfiBitmapEncoder(LfiContainerFormat.Png) { Quality = converter.Quality };
                encoder.Frames = new List<LfiBitmapFrame> { new LfiBitmapFrame(turned ?? image) };
                encoder.Save(png);
                return png.ToArray();
            }
        }
    }
}
