// Stand-in for the imaging library's core format conversion: a copy of a bitmap in another pixel format.
namespace Obnevio.Imaging.Core
{
    public class LfFormatConvertedBitmap : LfBitmapSource
    {
        public LfFormatConvertedBitmap(LfBitmapSource source, System.Windows.Media.PixelFormat format)
        {
            Transforms.Convert(this, source, format);
        }
    }
}
