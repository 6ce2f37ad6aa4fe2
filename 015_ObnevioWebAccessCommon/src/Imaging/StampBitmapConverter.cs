using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obnevio.WebAccess.Common.Imaging
{
    /// <summary>Turns a stamp picture into the form stamps are kept in: a bitmap without file header (BITMAPINFOHEADER, then the rows bottom-up).</summary>
    public static class StampBitmapConverter
    {
        public static byte[] GetStampImageData(BitmapSource image)
        {
            BitmapSource bgra = image.Format == PixelFormats.Bgra32 ? image : new FormatConvertedBitmap(image, PixelFormats.Bgra32, null, 0);
            int width = bgra.PixelWidth, height = bgra.PixelHeight, stride = width * 4;
            byte[] pixels = new byte[stride * height];
            bgra.CopyPixels(pixels, stride, 0);
            using (MemoryStream data = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(data))
            {
                writer.Write(40);
                writer.Write(width);
                writer.Write(height);
                writer.Write((short)1);
                writer.Write((short)32);
                writer.Write(0);
                writer.Write(pixels.Length);
                writer.Write((int)System.Math.Round(bgra.DpiX / 0.0254));
                writer.Write((int)System.Math.Round(bgra.DpiY / 0.0254));
                writer.Write(0);
                writer.Write(0);
                for (int row = height - 1; row >= 0; row--)
                {
                    writer.Write(pixels, row * stride, stride);
                }
                writer.Flush();
                return data.ToArray();
            }
        }
    }
}
