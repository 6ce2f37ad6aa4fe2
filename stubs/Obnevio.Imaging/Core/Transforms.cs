// Stand-in for the imaging library's transforms: resize, crop, rotate and depth conversion, drawn with GDI+.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using Obnevio.Imaging;
using MediaPixelFormat = System.Windows.Media.PixelFormat;
using MediaPixelFormats = System.Windows.Media.PixelFormats;

namespace Obnevio.Imaging.Core
{
    internal static class Transforms
    {
        internal static void Resize(LfBitmapSource target, LfBitmapSource source, double width, double height, LfiResizeOptions options)
        {
            target.Take(source);
            int w = (int)Math.Round(width), h = (int)Math.Round(height);
            if (options == LfiResizeOptions.KeepArRelativeToWidth)
                h = (int)Math.Round((double)w * source.PixelHeight / source.PixelWidth);
            w = Math.Max(1, w);
            h = Math.Max(1, h);
            if (options == LfiResizeOptions.CreateOriginalBitmapOnNoResize && w == source.PixelWidth && h == source.PixelHeight)
            {
                target.SetPixels(new Bitmap(source.Live));
                return;
            }
            var pixels = target.Blank(w, h);
            using (var g = Graphics.FromImage(pixels))
            {
                g.InterpolationMode = options == LfiResizeOptions.NearestNeighbor ? InterpolationMode.NearestNeighbor
                    : options == LfiResizeOptions.Linear ? InterpolationMode.Bilinear : InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                g.DrawImage(source.Live, new Rectangle(0, 0, w, h));
            }
            target.SetPixels(pixels);
        }

        internal static void Crop(LfBitmapSource target, LfBitmapSource source, Int32Rect rect)
        {
            target.Take(source);
            var area = Rectangle.Intersect(new Rectangle(rect.X, rect.Y, rect.Width, rect.Height), new Rectangle(0, 0, source.PixelWidth, source.PixelHeight));
            if (area.Width <= 0 || area.Height <= 0)
                throw new ArgumentException("The crop rectangle lies outside the image.", "rect");
            target.SetPixels(source.Live.Clone(area, System.Drawing.Imaging.PixelFormat.Format32bppArgb));
        }

        /// <summary>Rotates clockwise by angle degrees; other than quarter turns, the corners are white.</summary>
        internal static void Rotate(LfBitmapSource target, LfBitmapSource source, double angle)
        {
            target.Take(source);
            double a = ((angle % 360) + 360) % 360;
            var pixels = new Bitmap(source.Live);
            if (a == 0 || a == 90 || a == 180 || a == 270)
            {
                pixels.RotateFlip(a == 90 ? RotateFlipType.Rotate90FlipNone : a == 180 ? RotateFlipType.Rotate180FlipNone
                    : a == 270 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone);
                if (a == 90 || a == 270)
                {
                    target.ResolutionX = source.ResolutionY;
                    target.ResolutionY = source.ResolutionX;
                }
                target.SetPixels(pixels);
                return;
            }
            double r = a * Math.PI / 180;
            int w = (int)Math.Ceiling(Math.Abs(pixels.Width * Math.Cos(r)) + Math.Abs(pixels.Height * Math.Sin(r)));
            int h = (int)Math.Ceiling(Math.Abs(pixels.Width * Math.Sin(r)) + Math.Abs(pixels.Height * Math.Cos(r)));
            var rotated = target.Blank(w, h);
            using (var g = Graphics.FromImage(rotated))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.TranslateTransform(w / 2f, h / 2f);
                g.RotateTransform((float)a);
                g.DrawImage(pixels, -pixels.Width / 2f, -pixels.Height / 2f, pixels.Width, pixels.Height);
            }
            pixels.Dispose();
            target.SetPixels(rotated);
        }

        /// <summary>
        /// BlackWhite thresholds the luminance at half; Gray8 turns the pixels grey; Indexed8, Bgr24
        /// and Bgra32 keep the colours (the encoder makes the palette).
        /// </summary>
        internal static void Convert(LfBitmapSource target, LfBitmapSource source, MediaPixelFormat format)
        {
            target.Take(source);
            target.SetPixels(new Bitmap(source.Live));
            if (format == MediaPixelFormats.BlackWhite)
                SetDepth(target, 1, false);
            else if (format == MediaPixelFormats.Gray8)
                SetDepth(target, 8, false);
            else if (format == MediaPixelFormats.Indexed8)
                SetDepth(target, 8, true);
            else if (format == MediaPixelFormats.Bgr24)
                SetDepth(target, 24, false);
            else if (format == MediaPixelFormats.Bgra32 || format == MediaPixelFormats.Pbgra32)
                SetDepth(target, 32, false);
            else
                throw new NotSupportedException("Pixel format " + format + " is not supported.");
        }

        private static void SetDepth(LfBitmapSource target, int bits, bool indexed)
        {
            target.Bits = bits;
            target.Indexed = indexed;
            if (indexed || bits >= 24)
                return;
            byte[] all = target.Bgra();
            for (int i = 0; i < all.Length; i += 4)
            {
                int luminance = (all[i] * 114 + all[i + 1] * 587 + all[i + 2] * 299) / 1000;
                byte value = bits == 1 ? (byte)(luminance >= 128 ? 255 : 0) : (byte)luminance;
                all[i] = all[i + 1] = all[i + 2] = value;
                all[i + 3] = 255;
            }
            target.SetBgra(all);
        }
    }
}
