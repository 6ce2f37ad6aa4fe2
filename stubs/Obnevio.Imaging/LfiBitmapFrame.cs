// Stand-in for the imaging library's frame: one image an encoder writes or a decoder read, with the codec it is written with.
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiBitmapFrame
    {
        internal readonly LfBitmapSource Source;
        internal readonly LfiBitmapCodec? Codec;

        public LfiBitmapFrame(LfBitmapSource source)
        {
            Source = source;
        }

        public LfiBitmapFrame(LfBitmapSource source, LfiBitmapCodec codec)
        {
            Source = source;
            Codec = codec;
        }

        public int PixelWidth { get { return Source.PixelWidth; } }
        public int PixelHeight { get { return Source.PixelHeight; } }
        public double DpiX { get { return Source.DpiX; } }
        public double DpiY { get { return Source.DpiY; } }

        /// <summary>The frame's image as a core bitmap of its own.</summary>
        public LfBitmapSource DecodeCoreBitmap()
        {
            return new LfiWriteableBitmap(Source);
        }
    }
}
