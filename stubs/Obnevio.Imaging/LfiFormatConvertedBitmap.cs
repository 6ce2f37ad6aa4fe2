// Stand-in for the imaging library's format conversion: a copy of a bitmap in another pixel format.
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiFormatConvertedBitmap : LfiBitmapSource
    {
        public LfiFormatConvertedBitmap(LfBitmapSource source, System.Windows.Media.PixelFormat format)
        {
            Transforms.Convert(this, source, format);
        }
    }
}
