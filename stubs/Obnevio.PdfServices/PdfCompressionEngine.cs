// Stand-in for the PDF services SDK's compression engine: re-encodes colour and grey page images as JPEG when that is smaller.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Obnevio.DocumentServices;

namespace Obnevio.PdfServices
{
    public class PdfCompressionEngine : IImageDecompositionHelper
    {
        /// <summary>Bilevel images are kept as they are; others are tried as JPEG at the quality.</summary>
        public byte[] CompressPageImage(byte[] image, int quality)
        {
            using (var input = new MemoryStream(image))
            using (Image img = Image.FromStream(input))
            {
                if (img.PixelFormat == PixelFormat.Format1bppIndexed)
                    return image;
                byte[] jpeg = PdfExtractor.Encode(img, ImageFormat.Jpeg, quality);
                return jpeg.Length < image.Length ? jpeg : image;
            }
        }
    }
}
