// Stand-in for the imaging library's resized bitmap: a copy of a bitmap at another size (pixels).
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiResizedBitmap : LfiBitmapSource
    {
        public LfiResizedBitmap(LfBitmapSource source, int width, int height, LfiResizeOptions options)
        {
            Transforms.Resize(this, source, width, height, options);
        }
    }
}
