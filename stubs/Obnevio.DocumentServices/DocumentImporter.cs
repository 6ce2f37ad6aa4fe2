// Stand-in for the document services SDK's importer: adds page images, page text and the electronic file to a repository document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Obnevio.RepositoryAccess;

namespace Obnevio.DocumentServices
{
    /// <summary>
    /// New pages go after the last page. With OverwritePages the import writes over the pages
    /// from PagePosition on (1 is the first page), and adds pages past the end.
    /// </summary>
    public class DocumentImporter
    {
        public delegate void PageImportedEventHandler(object sender, PageImportedEventArgs e);

        /// <summary>Raised after each page; a handler may call CancelImport.</summary>
        public event PageImportedEventHandler ImportedPageEvent;

        private bool m_cancel;

        public DocumentImporter()
        {
            PagePosition = -1;
            JpegQualityLevel = 75;
            TextLinesPerPage = int.MaxValue;
        }

        public DocumentInfo Document { get; set; }

        /// <summary>First page to overwrite when OverwritePages is set; -1 is after the last page.</summary>
        public int PagePosition { get; set; }

        public bool OverwritePages { get; set; }

        /// <summary>Page images are stored as JPEG at JpegQualityLevel.</summary>
        public bool RecompressImages { get; set; }

        public int JpegQualityLevel { get; set; }

        /// <summary>Imported text is cut into pages of this many lines.</summary>
        public int TextLinesPerPage { get; set; }

        /// <summary>Stops the import after the page being imported.</summary>
        public void CancelImport()
        {
            m_cancel = true;
        }

        /// <summary>True for the image formats a page can hold: PNG, JPEG, TIFF, BMP and GIF.</summary>
        public bool IsAnImageFile(string path)
        {
            byte[] b = new byte[4];
            using (FileStream fs = File.OpenRead(path))
            {
                if (fs.Read(b, 0, 4) < 4)
                    return false;
            }
            return (b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') || (b[0] == 0xFF && b[1] == 0xD8)
                || (b[0] == 'I' && b[1] == 'I' && b[2] == 42) || (b[0] == 'M' && b[1] == 'M' && b[3] == 42)
                || (b[0] == 'B' && b[1] == 'M') || (b[0] == 'G' && b[1] == 'I' && b[2] == 'F');
        }

        public void ImportImages(string path)
        {
            using (FileStream fs = File.OpenRead(path))
                ImportImages(fs);
        }

        /// <summary>One page for each frame of the image (a TIFF may hold several).</summary>
        public void ImportImages(Stream image)
        {
            byte[] bytes = ReadAll(image);
            var frames = new List<byte[]>();
            using (var ms = new MemoryStream(bytes))
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(ms))
            {
                int count = img.GetFrameCount(FrameDimension.Page);
                if (count <= 1 && !RecompressImages)
                    frames.Add(bytes);
                else
                {
                    for (int i = 0; i < Math.Max(1, count); i++)
                    {
                        if (count > 1)
                            img.SelectActiveFrame(FrameDimension.Page, i);
                        frames.Add(RecompressImages ? EncodeJpeg(img, JpegQualityLevel) : Encode(img, ImageFormat.Png));
                    }
                }
            }
            ImportPages(frames.Count, (page, i) =>
            {
                using (Stream s = page.WritePagePart(PagePart.Normal, frames[i].Length))
                    s.Write(frames[i], 0, frames[i].Length);
            });
        }

        public void ImportText(string path)
        {
            ImportText(path, Encoding.UTF8);
        }

        public void ImportText(string path, Encoding encoding)
        {
            using (FileStream fs = File.OpenRead(path))
                ImportText(fs, encoding);
        }

        public void ImportText(Stream text)
        {
            ImportText(text, Encoding.UTF8);
        }

        public void ImportText(Stream text, Encoding encoding)
        {
            string[] lines;
            using (var reader = new StreamReader(text, encoding, true))
                lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n');
            int perPage = Math.Max(1, TextLinesPerPage);
            int count = (lines.Length - 1) / perPage + 1;
            ImportPages(count, (page, i) => page.WriteTextData(string.Join("\r\n", lines.Skip(i * perPage).Take(perPage))));
        }

        public void ImportEdoc(string mimeType, string path)
        {
            using (FileStream fs = File.OpenRead(path))
                ImportEdoc(mimeType, fs);
        }

        public void ImportEdoc(string mimeType, Stream edoc)
        {
            byte[] bytes = ReadAll(edoc);
            using (Stream s = RequireDocument().WriteEdoc(mimeType, bytes.Length))
                s.Write(bytes, 0, bytes.Length);
        }

        private DocumentInfo RequireDocument()
        {
            if (Document == null)
                throw new InvalidOperationException("No document to import into");
            return Document;
        }

        private void ImportPages(int count, Action<PageInfo, int> write)
        {
            DocumentInfo doc = RequireDocument();
            m_cancel = false;
            for (int i = 0; i < count && !m_cancel; i++)
            {
                int number = OverwritePages && PagePosition > 0 ? PagePosition + i : -1;
                PageInfo page = number > 0 && number <= doc.PageCount ? doc.GetPageInfo(number) : doc.AppendPage();
                write(page, i);
                if (ImportedPageEvent != null)
                    ImportedPageEvent(this, new PageImportedEventArgs(i + 1, count));
            }
        }

        private static byte[] ReadAll(Stream s)
        {
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static byte[] Encode(System.Drawing.Image img, ImageFormat format)
        {
            using (var ms = new MemoryStream())
            {
                img.Save(ms, format);
                return ms.ToArray();
            }
        }

        private static byte[] EncodeJpeg(System.Drawing.Image img, int quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
            using (var ms = new MemoryStream())
            {
                img.Save(ms, codec, parameters);
                return ms.ToArray();
            }
        }
    }
}
