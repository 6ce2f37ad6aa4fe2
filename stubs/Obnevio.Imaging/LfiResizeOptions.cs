// Stand-in for the imaging library's resize options: the sampling, and how the size is taken.
namespace Obnevio.Imaging
{
    public enum LfiResizeOptions
    {
        HighQuality,
        Linear,
        NearestNeighbor,
        /// <summary>The height follows from the width and the source's aspect ratio.</summary>
        KeepArRelativeToWidth,
        /// <summary>A copy of the source when the size is the same.</summary>
        CreateOriginalBitmapOnNoResize
    }
}
