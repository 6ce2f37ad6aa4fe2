// Stand-in for the imaging library's core rotated bitmap: a copy of a bitmap turned clockwise by degrees.
namespace Obnevio.Imaging.Core
{
    public class LfRotatedBitmap : LfBitmapSource
    {
        public LfRotatedBitmap(LfBitmapSource source, double angle)
        {
            Transforms.Rotate(this, source, angle);
        }
    }
}
