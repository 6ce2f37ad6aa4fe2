// Stand-in for the document services SDK's exporter: writes a repository document's pages to a real PDF (through iTextSharp), or copies its electronic file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Obnevio.RepositoryAccess;

namespace Obnevio.DocumentServices
{
    /// <summary>
    /// Each exported page is the page image, sized by the image's resolution (72 dpi when it has
    /// none), with the page text as an invisible layer when IncludeText is set; a page without an
    /// image is its text on a Letter page. Watermarks are drawn as text over every page. The
    /// repository keeps no annotations, so the annotation and redaction settings have nothing to
    /// act on; BitsPerPixel is kept but not applied.
    /// </summary>
    public partial class DocumentExporter
    {
        public delegate void PageExportedEventHandler(object sender, PageExportedEventArgs e);

        /// <summary>Raised after each page; a handler may set StopProcessing.</summary>
        public event PageExportedEventHandler PageExported;

        private readonly List<WatermarkSpecification> m_watermarks = new List<WatermarkSpecification>();
        private IImageDecompositionHelper m_decompositionHelper;

        public DocumentExporter()
        {
            CompressionQuality = 75;
            RedactionCharacter = 'X';
        }

        public List<WatermarkSpecification> Watermarks { get { return m_watermarks; } }

        public bool IncludeAnnotations { get; set; }

        public bool BlackoutRedactions { get; set; }

        public AnnotationType[] ExcludedAnnotationTypes { get; set; }

        public char RedactionCharacter { get; set; }

        /// <summary>JPEG quality (1 to 100) the decomposition helper recompresses page images with.</summary>
        public int CompressionQuality { get; set; }

        public int BitsPerPixel { get; set; }

        /// <summary>Every page image is handed to the helper before it is embedded.</summary>
        public void SetImageDecompositionHelper(IImageDecompositionHelper helper)
        {
            m_decompositionHelper = helper;
        }

        public void ExportPdf(IDocumentContents contents, PageSet pages, PdfExportOptions options, string outputPath)
        {
            ExportToFile(outputPath, stream => Export(contents, pages, options, null, 0, stream));
        }

        /// <summary>Writes the PDF to the stream and leaves it open.</summary>
        public void ExportPdf(IDocumentContents contents, PageSet pages, PdfExportOptions options, Stream output)
        {
            Export(contents, pages, options, null, 0, output);
        }

        /// <summary>The password opens the file and also is its owner password.</summary>
        public void ExportEncryptedPdf(IDocumentContents contents, PageSet pages, PdfExportOptions options, string password, PdfEncryption encryption, string outputPath)
        {
            ExportToFile(outputPath, stream => Export(contents, pages, options, password ?? "", encryption, stream));
        }

        /// <summary>Copies the electronic file of the document or version to outputPath.</summary>
        public void ExportElecDoc(IDocumentContents contents, string outputPath)
        {
            string mimeType;
            using (Stream edoc = contents.ReadEdoc(out mimeType))
            using (FileStream fs = File.Create(outputPath))
            {
                edoc.CopyTo(fs);
            }
        }

        private static void ExportToFile(string outputPath, Action<Stream> export)
        {
            try
            {
                using (FileStream fs = File.Create(outputPath))
                {
                    export(fs);
                }
            }
            catch
            {
                // No half-written file is left behind.
                File.Delete(outputPath);
                throw;
            }
        }

        private void Export(IDocumentContents contents, PageSet pages, PdfExportOptions options, string password, PdfEncryption encryption, Stream output)
        {
            Dictionary<int, PageInfo> byNumber = contents.GetPageInfos().ToDictionary(p => p.PageNumber);
            List<int> numbers = pages.ToList();
            if (numbers.Count == 0)
                throw new ArgumentException("There are no pages to export");
            foreach (int n in numbers)
            {
                if (!byNumber.ContainsKey(n))
                    throw new ArgumentException(string.Format("Page {0} does not exist", n));
            }

            bool pdfA = (options & PdfExportOptions.ConvertToPdfa) != 0;
            bool includeText = (options & PdfExportOptions.IncludeText) != 0;
            var document = new iTextSharp.text.Document(PageSize.Letter, 0, 0, 0, 0);
            PdfWriter writer = PdfWriter.GetInstance(document, output);
            writer.CloseStream = false;
            if (password != null)
            {
                byte[] pw = Encoding.UTF8.GetBytes(password);
                writer.SetEncryption(pw, pw, PdfWriter.AllowPrinting | PdfWriter.AllowCopy | PdfWriter.AllowScreenReaders,
                    encryption == PdfEncryption.Aes128 ? PdfWriter.ENCRYPTION_AES_128 : PdfWriter.STANDARD_ENCRYPTION_128);
            }
            if (pdfA)
                writer.PdfxConformance = PdfWriter.PDFA1B;
            BaseFont font = CreateFont(pdfA);

            for (int i = 0; i < numbers.Count; i++)
            {
                PageInfo page = byNumber[numbers[i]];
                iTextSharp.text.Image image = null;
                if (page.HasImage)
                {
                    byte[] bytes;
                    using (Stream s = page.ReadPagePart(PagePart.Normal))
                    using (var ms = new MemoryStream())
                    {
                        s.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    if (m_decompositionHelper != null)
                        bytes = m_decompositionHelper.CompressPageImage(bytes, CompressionQuality);
                    image = iTextSharp.text.Image.GetInstance(bytes);
                    float dpiX = image.DpiX > 0 ? image.DpiX : 72, dpiY = image.DpiY > 0 ? image.DpiY : dpiX;
                    image.ScaleAbsolute(image.Width * 72f / dpiX, image.Height * 72f / dpiY);
                    image.SetAbsolutePosition(0, 0);
                    document.SetPageSize(new iTextSharp.text.Rectangle(image.ScaledWidth, image.ScaledHeight));
                }
                else
                {
                    document.SetPageSize(PageSize.Letter);
                }
                if (i == 0)
                    document.Open();
                else
                    document.NewPage();

                PdfContentByte cb = writer.DirectContent;
                string text = page.HasText ? page.ReadTextData() : "";
                if (image != null)
                {
                    if (includeText && text.Length > 0)
                        WriteText(cb, font, text, document.PageSize, PdfContentByte.TEXT_RENDER_MODE_INVISIBLE);
                    cb.AddImage(image);
                }
                else
                {
                    WriteText(cb, font, text, document.PageSize, PdfContentByte.TEXT_RENDER_MODE_FILL);
                    // An empty page still needs content for the writer to keep it.
                    writer.PageEmpty = false;
                }
                foreach (WatermarkSpecification w in m_watermarks)
                    DrawWatermark(cb, font, w, document.PageSize);

                var e = new PageExportedEventArgs(i + 1, numbers.Count);
                if (PageExported != null)
                    PageExported(this, e);
                if (e.StopProcessing)
                    throw new OperationCanceledException("The export was cancelled");
            }
            if (pdfA)
                writer.CreateXmpMetadata();
            document.Close();
        }

        private static readonly string[] EmbeddableFonts =
        {
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
            @"C:\Windows\Fonts\arial.ttf",
        };

        /// <summary>PDF/A needs an embedded font; otherwise the standard Helvetica serves.</summary>
        private static BaseFont CreateFont(bool embedded)
        {
            if (embedded)
            {
                string path = EmbeddableFonts.FirstOrDefault(File.Exists);
                if (path == null)
                    throw new InvalidOperationException("PDF/A export needs a TrueType font to embed, and none was found");
                return BaseFont.CreateFont(path, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            }
            return BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.WINANSI, BaseFont.NOT_EMBEDDED);
        }

        /// <summary>Writes the text line by line from the top left of the page.</summary>
        private static void WriteText(PdfContentByte cb, BaseFont font, string text, iTextSharp.text.Rectangle size, int renderMode)
        {
            const float fontSize = 10, leading = 12, margin = 36;
            cb.BeginText();
            cb.SetTextRenderingMode(renderMode);
            cb.SetFontAndSize(font, fontSize);
            float y = size.Height - margin;
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (y < margin)
                    break;
                cb.SetTextMatrix(margin, y);
                cb.ShowText(line);
                y -= leading;
            }
            cb.SetTextRenderingMode(PdfContentByte.TEXT_RENDER_MODE_FILL);
            cb.EndText();
        }

        /// <summary>
        /// The text is centred in its grid cell, scaled to span its share of the page width, in a
        /// grey as dark as the intensity (no transparency, which PDF/A forbids).
        /// </summary>
        private static void DrawWatermark(PdfContentByte cb, BaseFont font, WatermarkSpecification w, iTextSharp.text.Rectangle size)
        {
            cb.SaveState();
            cb.SetColorFill(new GrayColor(1f - Math.Max(0, Math.Min(100, w.Intensity)) / 100f));
            cb.BeginText();
            if (!string.IsNullOrEmpty(w.Text))
            {
                float unitWidth = font.GetWidthPoint(w.Text, 1);
                float fontSize = unitWidth > 0 ? Math.Max(1, w.Span) / 100f * size.Width / unitWidth : 12;
                int cell = (int)w.Position, col = cell % 3, row = cell / 3;
                cb.SetFontAndSize(font, fontSize);
                cb.ShowTextAligned(Element.ALIGN_CENTER, w.Text, size.Width * (1 + 2 * col) / 6, size.Height * (5 - 2 * row) / 6 - fontSize / 3, w.Angle);
            }
            if (w.HeaderScale > 0 && !string.IsNullOrEmpty(w.HeaderText))
            {
                cb.SetFontAndSize(font, w.HeaderScale);
                cb.ShowTextAligned(Element.ALIGN_CENTER, w.HeaderText, size.Width / 2, size.Height - 6 - w.HeaderScale, 0);
            }
            if (w.FooterScale > 0 && !string.IsNullOrEmpty(w.FooterText))
            {
                cb.SetFontAndSize(font, w.FooterScale);
                cb.ShowTextAligned(Element.ALIGN_CENTER, w.FooterText, size.Width / 2, 6, 0);
            }
            cb.EndText();
            cb.RestoreState();
        }
    }
}
