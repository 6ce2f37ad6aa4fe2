// Stand-in for the imaging library's decoder: every frame (TIFF page) of an encoded image.
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiBitmapDecoder
    {
        public LfiBitmapDecoder(Stream stream, BitmapCreateOptions options)
        {
            byte[] data = Decoding.ReadAll(stream);
            int count = Decoding.FrameCount(data);
            var frames = new List<LfiBitmapFrame>(count);
            for (int i = 0; i < count; i++)
                frames.Add(new LfiBitmapFrame(new DecodedFrame(data, i)));
            Frames = frames.AsReadOnly();
        }

        public IList<LfiBitmapFrame> Frames { get; private set; }

        private class DecodedFrame : LfBitmapSource
        {
            internal DecodedFrame(byte[] data, int frame)
            {
                Decoding.Load(this, data, frame);
            }
        }
    }
}
