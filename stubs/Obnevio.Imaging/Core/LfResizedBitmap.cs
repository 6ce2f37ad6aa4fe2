// Stand-in for the imaging library's core resized bitmap: a copy of a bitmap at another size (pixels).
using Obnevio.Imaging;

namespace Obnevio.Imaging.Core
{
    public class LfResizedBitmap : LfBitmapSource
    {
        public LfResizedBitmap(LfBitmapSource source, double width, double height)
            : this(source, width, height, LfiResizeOptions.HighQuality)
        {
        }

        public LfResizedBitmap(LfBitmapSource source, double width, double height, LfiResizeOptions options)
        {
            Transforms.Resize(this, source, width, height, options);
        }
    }
}
