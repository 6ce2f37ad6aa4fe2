// Stand-in for the older document engine (DocumentProcessor91): imports image files (one page a frame), text files and electronic files into a document.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace DocumentProcessor91
{
    public partial class DocumentImporter : IDocumentImporter
    {
        public LFSO91Lib.LFDocument Document { get; set; }

        /// <summary>Whether the file is an image that can be read (by its content, not its name).</summary>
        public bool IsAnImageFile(string p0)
        {
            try
            {
                using (Image.FromFile(p0))
                    return true;
            }
            catch (OutOfMemoryException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Adds a page for each frame of the image file, each stored as a PNG image.</summary>
        public void ImportImagesFromFile(string p0)
        {
            using (Image image = Image.FromFile(p0))
            {
                int frames = 1;
                try { frames = image.GetFrameCount(FrameDimension.Page); } catch (Exception) { }
                for (int i = 0; i < frames; i++)
                {
                    if (frames > 1)
                        image.SelectActiveFrame(FrameDimension.Page, i);
                    using (var stream = new MemoryStream())
                    {
                        image.Save(stream, ImageFormat.Png);
                        Document.AddPage(stream.ToArray(), null);
                    }
                }
            }
        }

        /// <summary>Adds the text file's text as pages of 60 lines.</summary>
        public void ImportTextFromFile(string p0)
        {
            string[] lines = File.ReadAllLines(p0);
            for (int i = 0; i == 0 || i < lines.Length; i += TextPages.LinesPerPage)
                Document.AddPage(null, string.Join(Environment.NewLine, lines, i, Math.Min(TextPages.LinesPerPage, lines.Length - i)));
        }

        public void ImportElectronicFile(string p0)
        {
            Document.SetElectronicFile(File.ReadAllBytes(p0), System.Web.MimeMapping.GetMimeMapping(p0));
        }
    }
}
