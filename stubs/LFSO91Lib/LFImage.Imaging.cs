// Stand-in for the repository's older COM API (LFSO91Lib): a page image's properties, read from the stored image file
using System.Drawing;
using System.IO;

namespace LFSO91Lib
{
    public partial class LFImage
    {
        /// <summary>Width, height, resolution and bits per pixel of an image file (empty: no image).</summary>
        internal static LFImage Of(byte[] image)
        {
            if (image == null || image.Length == 0)
                return new LFImage { IsEmpty = true };
            using (var bitmap = new Bitmap(new MemoryStream(image)))
            {
                return new LFImage
                {
                    Width = bitmap.Width,
                    Height = bitmap.Height,
                    XDotsPerInch = (int)System.Math.Round(bitmap.HorizontalResolution),
                    YDotsPerInch = (int)System.Math.Round(bitmap.VerticalResolution),
                    BitsPerPixel = Image.GetPixelFormatSize(bitmap.PixelFormat),
                    Rotation = Rotation_Amount.LFROT_ROTATED_0,
                };
            }
        }
    }
}
