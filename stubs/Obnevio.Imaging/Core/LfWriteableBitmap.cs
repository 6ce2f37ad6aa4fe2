// Stand-in for the imaging library's core bitmap read from encoded data (GDI+ decodes BMP, PNG, JPEG, GIF and TIFF) or made blank.
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using MediaPixelFormat = System.Windows.Media.PixelFormat;

namespace Obnevio.Imaging.Core
{
    public class LfWriteableBitmap : LfBitmapSource
    {
        public LfWriteableBitmap(byte[] data)
            : this(new MemoryStream(data ?? new byte[0], false))
        {
        }

        /// <summary>Decodes the first frame of the image in the stream.</summary>
        public LfWriteableBitmap(Stream stream)
        {
            Decoding.Load(this, stream, 0);
        }

        /// <summary>A blank (white) bitmap; BlackWhite, Gray8, Indexed8, Bgr24, Bgra32 or Pbgra32.</summary>
        public LfWriteableBitmap(int pixelWidth, int pixelHeight, double dpiX, double dpiY, MediaPixelFormat pixelFormat, BitmapPalette palette)
        {
            ResolutionX = dpiX > 0 ? dpiX : 96;
            ResolutionY = dpiY > 0 ? dpiY : 96;
            Bits = pixelFormat.BitsPerPixel;
            Indexed = pixelFormat == System.Windows.Media.PixelFormats.Indexed8;
            if (Bits != 1 && Bits != 8 && Bits != 24 && Bits != 32)
                throw new NotSupportedException("Pixel format " + pixelFormat + " is not supported.");
            SetPixels(Blank(pixelWidth, pixelHeight));
        }

        /// <summary>Writes the pixels of rect from pixels (rows of stride bytes, BGR or BGRA) at offset.</summary>
        public void WritePixels(Int32Rect rect, Array pixels, int stride, int offset)
        {
            int bytesPerPixel = BytesPerPixel();
            byte[] source = pixels as byte[];
            if (source == null)
                throw new ArgumentException("Pixels are written from a byte array.", "pixels");
            byte[] all = Bgra();
            int width = PixelWidth;
            for (int y = 0; y < rect.Height; y++)
                for (int x = 0; x < rect.Width; x++)
                {
                    int to = ((rect.Y + y) * width + rect.X + x) * 4;
                    int from = offset + y * stride + x * bytesPerPixel;
                    Buffer.BlockCopy(source, from, all, to, bytesPerPixel);
                    if (bytesPerPixel == 3)
                        all[to + 3] = 255;
                }
            SetBgra(all);
        }
    }
}
