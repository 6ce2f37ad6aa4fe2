// Stand-in for the imaging library's decoders: GDI+ reads the image and each page of a multi-page TIFF.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Obnevio.Imaging;

namespace Obnevio.Imaging.Core
{
    internal static class Decoding
    {
        /// <summary>The number of frames (pages) of the encoded image.</summary>
        internal static int FrameCount(byte[] data)
        {
            using (var image = Open(data))
                return image.RawFormat.Guid == ImageFormat.Tiff.Guid ? image.GetFrameCount(FrameDimension.Page) : 1;
        }

        internal static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.ToArray();
        }

        internal static void Load(LfBitmapSource target, Stream stream, int frame)
        {
            Load(target, ReadAll(stream), frame);
        }

        /// <summary>Decodes one frame into target as 32 bpp, keeping its resolution and depth.</summary>
        internal static void Load(LfBitmapSource target, byte[] data, int frame)
        {
            using (var image = Open(data))
            {
                if (frame > 0)
                    image.SelectActiveFrame(FrameDimension.Page, frame);
                target.ResolutionX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
                target.ResolutionY = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
                int bits = Image.GetPixelFormatSize(image.PixelFormat);
                target.Bits = bits <= 1 ? 1 : bits <= 8 ? 8 : bits == 24 ? 24 : 32;
                target.Indexed = (image.PixelFormat & PixelFormat.Indexed) != 0 && bits == 8;
                var pixels = target.Blank(image.Width, image.Height);
                using (var g = Graphics.FromImage(pixels))
                    g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
                target.SetPixels(pixels);
            }
        }

        private static Bitmap Open(byte[] data)
        {
            try
            {
                return new Bitmap(new MemoryStream(data, false));
            }
            catch (ArgumentException e)
            {
                throw new ObnevioImagingException("The data is not an image that can be read.", e);
            }
        }
    }
}
