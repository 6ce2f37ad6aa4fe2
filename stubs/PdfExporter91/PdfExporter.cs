// Stand-in for the older document engine (PdfExporter91): exports a document's pages to a PDF (page image, else page text), through PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace PdfExporter91
{
    public partial class PdfExporter
    {
        readonly IExportOptions m_options;

        public PdfExporter(IExportOptions options)
        {
            m_options = options;
        }

        /// <summary>
        /// One PDF page a document page (the pages the options name, else all): the page image
        /// scaled onto an A4 page when the page has one and the options export images, else the
        /// page text in lines.
        /// </summary>
        public byte[] ExportPages(LFSO91Lib.LFDocument p0)
        {
            var options = m_options as ExportOptions;
            List<int> wanted = options != null ? options.PagesToExport : null;
            bool images = options == null || (options.Layers & DocumentLayers.ExportImageFiles) != 0 || options.Layers == 0;
            var builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (LFSO91Lib.LFPage page in p0.Pages)
            {
                if (wanted != null && wanted.Count > 0 && !wanted.Contains(page.PageNum))
                    continue;
                PdfPageBuilder pdfPage = builder.AddPage(PageSize.A4);
                byte[] image = images ? page.ReadImage() : new byte[0];
                if (image.Length > 0)
                    AddImage(pdfPage, image);
                else
                    AddText(pdfPage, font, page.ReadText());
            }
            return builder.Build();
        }

        /// <summary>Kept versions are not exported by the stand-in's engine.</summary>
        public byte[] ExportVersionPages(LFSO91Lib.ILFDocumentVersion p0)
        {
            throw new NotSupportedException("The document engine stand-in exports the current pages only.");
        }

        static void AddImage(PdfPageBuilder page, byte[] image)
        {
            byte[] png;
            int width, height;
            using (var source = Image.FromStream(new MemoryStream(image)))
            using (var stream = new MemoryStream())
            {
                width = source.Width;
                height = source.Height;
                source.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            double scale = Math.Min((page.PageSize.Width - 72) / width, (page.PageSize.Height - 72) / height);
            page.AddPng(png, new PdfRectangle(36, page.PageSize.Height - 36 - height * scale, 36 + width * scale, page.PageSize.Height - 36));
        }

        static void AddText(PdfPageBuilder page, PdfDocumentBuilder.AddedFont font, string text)
        {
            double y = page.PageSize.Height - 48;
            foreach (string line in (text ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                if (y < 36)
                    break;
                if (line.Length > 0)
                    page.AddText(line, 10, new PdfPoint(36, y), font);
                y -= 12;
            }
        }
    }
}
