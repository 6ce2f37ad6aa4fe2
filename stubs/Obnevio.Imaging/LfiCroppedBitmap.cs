// Stand-in for the imaging library's cropped bitmap: the part of a bitmap inside a rectangle.
using System.Windows;
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiCroppedBitmap : LfiBitmapSource
    {
        public LfiCroppedBitmap(LfBitmapSource source, Int32Rect rect)
        {
            Transforms.Crop(this, source, rect);
        }
    }
}
