// Stand-in for the PDF services SDK's extractor: turns a real PDF into repository pages (rendered through PDFium by Docnet) with their text.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using Obnevio.RepositoryAccess;

namespace Obnevio.PdfServices
{
    /// <summary>
    /// Each PDF page becomes a page of the document, after its last page: its image is the PDF
    /// page rendered at ImageResolution dpi (PNG, or JPEG when RecompressImages), its text the
    /// page's text. ImportPDFFile and ImportPDFStream also store the PDF as the electronic file.
    /// PDF annotations are drawn into the image with PDFMarkUps; the repository keeps no
    /// annotations, so ImportAnnotations has nothing to add them to. UseDirectImageExtraction is
    /// kept, but pages are always rendered.
    /// </summary>
    public class PdfExtractor
    {
        public enum PDFContentType
        {
            PDFPicture = 0,
            PDFMarkUps = 1,
        }

        /// <summary>Called after each page; setting bCancel ends the import with CancelOperationException.</summary>
        public delegate void PdfPageImportDelegate(object pContext, int pagesProcessed, int totalPages, ref bool bCancel);

        public class CancelOperationException : Exception
        {
            public CancelOperationException(string message) : base(message)
            {
            }
        }

        private PdfPageImportDelegate m_pageDelegate;
        private object m_pageContext;

        public PdfExtractor(string serviceId)
        {
            ImportPages = true;
            ImportImages = true;
            ImportText = true;
            ImportEdoc = true;
            ImageResolution = 300;
            JpegQualityLevel = -1;
            UserPassword = "";
            OwnerPassword = "";
        }

        public bool ImportPages { get; set; }
        public bool ImportImages { get; set; }
        public bool ImportText { get; set; }
        public bool ImportEdoc { get; set; }
        public bool ImportAnnotations { get; set; }
        public bool RecompressImages { get; set; }
        /// <summary>JPEG quality 0 to 100 for RecompressImages; -1 is 75.</summary>
        public int JpegQualityLevel { get; set; }
        /// <summary>Page images are made black and white.</summary>
        public bool MonochromeImages { get; set; }
        public int ImageResolution { get; set; }
        public string UserPassword { get; set; }
        public string OwnerPassword { get; set; }
        public bool UseDirectImageExtraction { get; set; }
        public PDFContentType PDFContent { get; set; }

        public void SetPdfPageImportDelegate(PdfPageImportDelegate pageDelegate, object context)
        {
            m_pageDelegate = pageDelegate;
            m_pageContext = context;
        }

        /// <summary>Imports the pages and stores the PDF as the electronic file.</summary>
        public void ImportPDFFile(string path, DocumentInfo document)
        {
            Import(File.ReadAllBytes(path), document, ImportEdoc);
        }

        /// <summary>Imports the pages only.</summary>
        public void ImportPDFPages(string path, DocumentInfo document)
        {
            Import(File.ReadAllBytes(path), document, false);
        }

        public void ImportPDFStream(Stream pdf, DocumentInfo document)
        {
            using (var ms = new MemoryStream())
            {
                pdf.CopyTo(ms);
                Import(ms.ToArray(), document, ImportEdoc);
            }
        }

        private void Import(byte[] pdf, DocumentInfo document, bool edoc)
        {
            string password = string.IsNullOrEmpty(UserPassword) ? OwnerPassword : UserPassword;
            int dpi = ImageResolution > 0 ? ImageResolution : 300;
            using (IDocReader reader = DocLib.Instance.GetDocReader(pdf, string.IsNullOrEmpty(password) ? null : password, new PageDimensions(dpi / 72.0)))
            {
                int total = reader.GetPageCount();
                if (edoc)
                {
                    using (Stream s = document.WriteEdoc("application/pdf", pdf.Length))
                        s.Write(pdf, 0, pdf.Length);
                }
                if (!ImportPages || (!ImportImages && !ImportText))
                    return;
                for (int i = 0; i < total; i++)
                {
                    PageInfo page = document.AppendPage();
                    using (IPageReader pageReader = reader.GetPageReader(i))
                    {
                        if (ImportImages)
                        {
                            byte[] image = RenderPage(pageReader, dpi);
                            using (Stream s = page.WritePagePart(PagePart.Normal, image.Length))
                                s.Write(image, 0, image.Length);
                        }
                        if (ImportText)
                            page.WriteTextData(pageReader.GetText());
                    }
                    bool cancel = false;
                    if (m_pageDelegate != null)
                        m_pageDelegate(m_pageContext, i + 1, total, ref cancel);
                    if (cancel)
                        throw new CancelOperationException("The PDF import was cancelled");
                }
            }
        }

        /// <summary>The page on white, as PNG, or JPEG with RecompressImages, carrying its resolution.</summary>
        private byte[] RenderPage(IPageReader pageReader, int dpi)
        {
            byte[] bgra = PDFContent == PDFContentType.PDFMarkUps ? pageReader.GetImage(RenderFlags.RenderAnnotations) : pageReader.GetImage();
            int width = pageReader.GetPageWidth(), height = pageReader.GetPageHeight();
            // The page goes on white, without an alpha channel (PDF/A forbids image masks).
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                byte[] row = new byte[data.Stride];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        int p = (y * width + x) * 4, alpha = bgra[p + 3];
                        for (int c = 0; c < 3; c++)
                            row[x * 3 + c] = (byte)((bgra[p + c] * alpha + 255 * (255 - alpha)) / 255);
                        if (MonochromeImages)
                        {
                            byte v = (byte)((row[x * 3] * 11 + row[x * 3 + 1] * 59 + row[x * 3 + 2] * 30) / 100 < 128 ? 0 : 255);
                            row[x * 3] = row[x * 3 + 1] = row[x * 3 + 2] = v;
                        }
                    }
                    Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, data.Stride);
                }
                bitmap.UnlockBits(data);
                bitmap.SetResolution(dpi, dpi);
                return RecompressImages
                    ? Encode(bitmap, ImageFormat.Jpeg, JpegQualityLevel >= 0 ? JpegQualityLevel : 75)
                    : Encode(bitmap, ImageFormat.Png, 0);
            }
        }

        internal static byte[] Encode(Image image, ImageFormat format, int quality)
        {
            using (var ms = new MemoryStream())
            {
                if (format.Guid == ImageFormat.Jpeg.Guid)
                {
                    ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                    var parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(1, Math.Min(100, quality)));
                    image.Save(ms, codec, parameters);
                }
                else
                {
                    image.Save(ms, format);
                }
                return ms.ToArray();
            }
        }
    }
}
