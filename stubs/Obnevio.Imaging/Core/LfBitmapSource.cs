// Stand-in for the imaging library's core bitmap: pixels held in a GDI+ bitmap (32 bpp), with the logical bit depth and resolution.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using MediaPixelFormat = System.Windows.Media.PixelFormat;
using MediaPixelFormats = System.Windows.Media.PixelFormats;

namespace Obnevio.Imaging.Core
{
    /// <summary>
    /// A decoded image. Every transform makes a new source from another one; the pixels are kept
    /// as 32 bpp ARGB and Bits tells the depth they stand for (1 black and white, 8, 24 or 32).
    /// </summary>
    public abstract class LfBitmapSource : IDisposable
    {
        internal Bitmap Pixels;
        internal int Bits = 32;
        internal bool Indexed;
        internal double ResolutionX = 96, ResolutionY = 96;

        protected LfBitmapSource() { }

        internal void Take(LfBitmapSource source)
        {
            Bits = source.Bits;
            Indexed = source.Indexed;
            ResolutionX = source.ResolutionX;
            ResolutionY = source.ResolutionY;
        }

        internal void SetPixels(Bitmap pixels)
        {
            Pixels = pixels;
            pixels.SetResolution((float)ResolutionX, (float)ResolutionY);
        }

        public int PixelWidth { get { return Live.Width; } }
        public int PixelHeight { get { return Live.Height; } }
        public double DpiX { get { return ResolutionX; } }
        public double DpiY { get { return ResolutionY; } }

        /// <summary>Width in device independent units (1/96 inch).</summary>
        public double Width { get { return PixelWidth * 96.0 / ResolutionX; } }
        public double Height { get { return PixelHeight * 96.0 / ResolutionY; } }

        public MediaPixelFormat Format
        {
            get
            {
                switch (Bits)
                {
                    case 1: return MediaPixelFormats.BlackWhite;
                    case 8: return Indexed ? MediaPixelFormats.Indexed8 : MediaPixelFormats.Gray8;
                    case 24: return MediaPixelFormats.Bgr24;
                    default: return MediaPixelFormats.Bgra32;
                }
            }
        }

        internal Bitmap Live
        {
            get
            {
                if (Pixels == null)
                    throw new ObjectDisposedException(GetType().Name);
                return Pixels;
            }
        }

        /// <summary>
        /// Copies the pixels of rect, rows of stride bytes, into pixels from offset; 24 bpp (BGR) and
        /// 32 bpp (BGRA) sources only.
        /// </summary>
        public void CopyPixels(Int32Rect rect, Array pixels, int stride, int offset)
        {
            int bytesPerPixel = BytesPerPixel();
            byte[] target = pixels as byte[];
            if (target == null)
                throw new ArgumentException("Pixels are copied into a byte array.", "pixels");
            byte[] all = Bgra();
            int width = PixelWidth;
            for (int y = 0; y < rect.Height; y++)
                for (int x = 0; x < rect.Width; x++)
                {
                    int from = ((rect.Y + y) * width + rect.X + x) * 4;
                    int to = offset + y * stride + x * bytesPerPixel;
                    Buffer.BlockCopy(all, from, target, to, bytesPerPixel);
                }
        }

        internal int BytesPerPixel()
        {
            if (Bits != 24 && Bits != 32)
                throw new NotSupportedException("Only 24 and 32 bits per pixel are copied.");
            return Bits / 8;
        }

        /// <summary>All pixels as BGRA bytes, row after row.</summary>
        internal byte[] Bgra()
        {
            Bitmap bitmap = Live;
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                byte[] result = new byte[bitmap.Width * bitmap.Height * 4];
                for (int y = 0; y < bitmap.Height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, result, y * bitmap.Width * 4, bitmap.Width * 4);
                return result;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        internal void SetBgra(byte[] all)
        {
            Bitmap bitmap = Live;
            var data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < bitmap.Height; y++)
                    Marshal.Copy(all, y * bitmap.Width * 4, data.Scan0 + y * data.Stride, bitmap.Width * 4);
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>A new 32 bpp bitmap of the given size, white, at this source's resolution.</summary>
        internal Bitmap Blank(int width, int height)
        {
            var bitmap = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
            bitmap.SetResolution((float)ResolutionX, (float)ResolutionY);
            using (var g = Graphics.FromImage(bitmap))
                g.Clear(Color.White);
            return bitmap;
        }

        public void Dispose()
        {
            if (Pixels != null)
                Pixels.Dispose();
            Pixels = null;
        }
    }
}
