// Stand-in for the imaging library's bitmap read from encoded data, a file or another bitmap.
using System;
using System.Drawing;
using System.IO;
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiWriteableBitmap : LfiBitmapSource
    {
        public LfiWriteableBitmap(byte[] data)
            : this(new MemoryStream(data ?? new byte[0], false))
        {
        }

        public LfiWriteableBitmap(Stream stream)
        {
            Decoding.Load(this, stream, 0);
        }

        /// <summary>Reads the first frame of a local file.</summary>
        public LfiWriteableBitmap(Uri file)
        {
            Decoding.Load(this, File.ReadAllBytes(file.LocalPath), 0);
        }

        /// <summary>A copy of source that stays when source is disposed.</summary>
        public LfiWriteableBitmap(LfBitmapSource source)
        {
            Take(source);
            SetPixels(new Bitmap(source.Live));
        }
    }
}
