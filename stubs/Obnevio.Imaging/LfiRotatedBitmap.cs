// Stand-in for the imaging library's rotated bitmap: a copy of a bitmap turned clockwise by degrees.
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiRotatedBitmap : LfiBitmapSource
    {
        public LfiRotatedBitmap(LfBitmapSource source, double angle, LfiRotationOptions options)
        {
            Transforms.Rotate(this, source, angle);
        }
    }
}
