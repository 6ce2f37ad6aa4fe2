// Stand-in for the imaging library's encoder: writes its frames as BMP, GIF, JPEG or PNG through GDI+, and as TIFF through LibTiff.NET.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;
using Obnevio.Imaging.Core;

namespace Obnevio.Imaging
{
    public class LfiBitmapEncoder
    {
        private readonly LfiContainerFormat m_format;

        public LfiBitmapEncoder(LfiContainerFormat format)
        {
            m_format = format;
            Frames = new List<LfiBitmapFrame>();
            Quality = 75;
        }

        public List<LfiBitmapFrame> Frames { get; set; }

        /// <summary>JPEG quality, 1 to 100.</summary>
        public int Quality { get; set; }

        /// <summary>
        /// Writes the frames to stream. Several frames need TIFF, which gets a page a frame. A black
        /// and white frame, or one with the G4 codec, is written with 1 bit a pixel.
        /// </summary>
        public void Save(Stream stream)
        {
            if (Frames == null || Frames.Count == 0)
                throw new InvalidOperationException("The encoder has no frame to save.");
            if (m_format == LfiContainerFormat.Tiff)
            {
                SaveTiff(stream);
                return;
            }
            if (Frames.Count > 1)
                throw new NotSupportedException("Only TIFF holds more than one frame.");

            LfiBitmapFrame frame = Frames[0];
            LfBitmapSource source = frame.Source;
            using (Bitmap image = IsBitonal(frame) && m_format != LfiContainerFormat.Jpeg ? ToBitonal(source) : source.Live.Clone(
                new Rectangle(0, 0, source.PixelWidth, source.PixelHeight),
                m_format == LfiContainerFormat.Jpeg || m_format == LfiContainerFormat.Bmp ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb))
            {
                image.SetResolution((float)source.DpiX, (float)source.DpiY);
                if (m_format == LfiContainerFormat.Jpeg)
                {
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    var parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Max(1, Math.Min(100, Quality)));
                    image.Save(stream, codec, parameters);
                }
                else
                {
                    image.Save(stream, m_format == LfiContainerFormat.Bmp ? ImageFormat.Bmp : m_format == LfiContainerFormat.Gif ? ImageFormat.Gif : ImageFormat.Png);
                }
            }
        }

        private static bool IsBitonal(LfiBitmapFrame frame)
        {
            return frame.Source.Bits == 1 || frame.Codec == LfiBitmapCodec.TiffG4Fax;
        }

        /// <summary>Pages of 1 bit (G4, or LZW for the TIFF codec) or of 24 bit RGB (LZW).</summary>
        private void SaveTiff(Stream stream)
        {
            var output = new MemoryStream();
            using (Tiff tiff = Tiff.ClientOpen("frames", "w", output, new TiffStream()))
            {
                for (int page = 0; page < Frames.Count; page++)
                {
                    LfiBitmapFrame frame = Frames[page];
                    LfBitmapSource source = frame.Source;
                    int width = source.PixelWidth, height = source.PixelHeight;
                    bool bitonal = IsBitonal(frame);
                    tiff.SetField(TiffTag.IMAGEWIDTH, width);
                    tiff.SetField(TiffTag.IMAGELENGTH, height);
                    tiff.SetField(TiffTag.XRESOLUTION, source.DpiX);
                    tiff.SetField(TiffTag.YRESOLUTION, source.DpiY);
                    tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                    tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                    tiff.SetField(TiffTag.ROWSPERSTRIP, height);
                    if (Frames.Count > 1)
                    {
                        tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                        tiff.SetField(TiffTag.PAGENUMBER, page, Frames.Count);
                    }
                    byte[] all = source.Bgra();
                    if (bitonal)
                    {
                        tiff.SetField(TiffTag.BITSPERSAMPLE, 1);
                        tiff.SetField(TiffTag.SAMPLESPERPIXEL, 1);
                        tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.MINISWHITE);
                        tiff.SetField(TiffTag.COMPRESSION, frame.Codec == LfiBitmapCodec.Tiff ? Compression.LZW : Compression.CCITTFAX4);
                        byte[] row = new byte[(width + 7) / 8];
                        for (int y = 0; y < height; y++)
                        {
                            Array.Clear(row, 0, row.Length);
                            for (int x = 0; x < width; x++)
                                if (Luminance(all, (y * width + x) * 4) < 128)
                                    row[x >> 3] |= (byte)(0x80 >> (x & 7));
                            tiff.WriteScanline(row, y);
                        }
                    }
                    else
                    {
                        tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                        tiff.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                        tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                        tiff.SetField(TiffTag.COMPRESSION, Compression.LZW);
                        byte[] row = new byte[width * 3];
                        for (int y = 0; y < height; y++)
                        {
                            for (int x = 0; x < width; x++)
                            {
                                int i = (y * width + x) * 4;
                                row[x * 3] = all[i + 2];
                                row[x * 3 + 1] = all[i + 1];
                                row[x * 3 + 2] = all[i];
                            }
                            tiff.WriteScanline(row, y);
                        }
                    }
                    tiff.WriteDirectory();
                }
            }
            byte[] bytes = output.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        private static int Luminance(byte[] bgra, int i)
        {
            return (bgra[i] * 114 + bgra[i + 1] * 587 + bgra[i + 2] * 299) / 1000;
        }

        private static Bitmap ToBitonal(LfBitmapSource source)
        {
            int width = source.PixelWidth, height = source.PixelHeight;
            byte[] all = source.Bgra();
            var image = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
            var palette = image.Palette;
            palette.Entries[0] = Color.Black;
            palette.Entries[1] = Color.White;
            image.Palette = palette;
            var data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            try
            {
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < height; y++)
                {
                    Array.Clear(row, 0, row.Length);
                    for (int x = 0; x < width; x++)
                        if (Luminance(all, (y * width + x) * 4) >= 128)
                            row[x >> 3] |= (byte)(0x80 >> (x & 7));
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
                }
            }
            finally
            {
                image.UnlockBits(data);
            }
            return image;
        }
    }
}
