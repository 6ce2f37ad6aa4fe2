// Stand-in for the imaging library's bitmap: the core bitmap as the newer API names it.
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public abstract class LfiBitmapSource : LfBitmapSource
    {
    }
}
