// Stand-in for the older document engine (DocumentProcessor91): exports a document page's image (scaled, or as a thumbnail) in an image format, with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DocumentProcessor91
{
    public partial class DocumentExporter
    {
        const int ThumbnailSize = 100;
        readonly List<LFSO91Lib.LFPage> m_pages = new List<LFSO91Lib.LFPage>();

        public DocumentExporter()
        {
            Scale = 10000;
            Format = Document_Format.DOCUMENT_FORMAT_PNG;
        }

        /// <summary>The image format of the export.</summary>
        public object Format { get; set; }

        /// <summary>Whether the export is a thumbnail (at most 100 pixels a side) rather than the scaled page.</summary>
        public bool Thumbnail { get; set; }

        /// <summary>The scale in hundredths of a percent (10000 is the page's own size).</summary>
        public int Scale { get; set; }

        /// <summary>Adds the marked pages (every page when none is marked).</summary>
        public void AddSourcePages(LFSO91Lib.LFDocumentPages p0)
        {
            m_pages.AddRange(p0.MarkedOrAll);
        }

        /// <summary>The first source page's image, scaled and encoded (a page without an image is an error).</summary>
        public object Export()
        {
            if (m_pages.Count == 0)
                throw new InvalidOperationException("No pages to export.");
            using (Image image = Load(m_pages[0]))
            {
                double scale = Thumbnail ? Math.Min(1.0, (double)ThumbnailSize / Math.Max(image.Width, image.Height)) : Scale / 10000.0;
                int width = Math.Max(1, (int)Math.Round(image.Width * scale)), height = Math.Max(1, (int)Math.Round(image.Height * scale));
                using (var scaled = new Bitmap(image, width, height))
                using (var stream = new MemoryStream())
                {
                    scaled.Save(stream, Encoding());
                    return stream.ToArray();
                }
            }
        }

        public void ExportToFile(string p0)
        {
            File.WriteAllBytes(p0, (byte[])Export());
        }

        ImageFormat Encoding()
        {
            string name = Convert.ToString(Format).ToUpperInvariant();
            if (name.Contains("TIF"))
                return ImageFormat.Tiff;
            if (name.Contains("JP"))
                return ImageFormat.Jpeg;
            if (name.Contains("GIF"))
                return ImageFormat.Gif;
            if (name.Contains("BMP") || name.Contains("DIB"))
                return ImageFormat.Bmp;
            return ImageFormat.Png;
        }

        static Image Load(LFSO91Lib.LFPage page)
        {
            byte[] data = page.ReadImage();
            if (data.Length == 0)
                throw new InvalidOperationException("Page " + page.PageNum + " has no image.");
            return Image.FromStream(new MemoryStream(data));
        }

        public int get_ImageWidth(LFSO91Lib.LFPage p0)
        {
            using (Image image = Load(p0))
                return image.Width;
        }

        public int get_ImageHeight(LFSO91Lib.LFPage p0)
        {
            using (Image image = Load(p0))
                return image.Height;
        }

        public int get_ImageXResolution(LFSO91Lib.LFPage p0)
        {
            using (Image image = Load(p0))
                return (int)Math.Round(image.HorizontalResolution);
        }

        public int get_ImageYResolution(LFSO91Lib.LFPage p0)
        {
            using (Image image = Load(p0))
                return (int)Math.Round(image.VerticalResolution);
        }
    }
}
