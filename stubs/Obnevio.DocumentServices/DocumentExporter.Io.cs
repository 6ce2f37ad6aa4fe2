// Stand-in for the document services SDK's exporter: an encrypted PDF with separate owner and user passwords.
using System.IO;
using iTextSharp.text.pdf;
using Obnevio.RepositoryAccess;

namespace Obnevio.DocumentServices
{
    public partial class DocumentExporter
    {
        /// <summary>
        /// The PDF opens with the user password (none when it is empty) and the owner password
        /// lifts its restrictions. Permissions are iTextSharp's PdfWriter.Allow* flags; null allows
        /// printing, copying and screen readers.
        /// </summary>
        public void ExportEncryptedPdf(IDocumentContents contents, PageSet pages, PdfExportOptions options, int? permissions,
            string ownerPassword, string userPassword, PdfEncryption encryption, Stream output)
        {
            using (MemoryStream plain = new MemoryStream())
            {
                ExportPdf(contents, pages, options, plain);
                PdfReader reader = new PdfReader(plain.ToArray());
                try
                {
                    PdfEncryptor.Encrypt(reader, output,
                        encryption == PdfEncryption.Aes128 ? PdfWriter.ENCRYPTION_AES_128 : PdfWriter.STANDARD_ENCRYPTION_128,
                        userPassword ?? "", ownerPassword ?? "",
                        permissions ?? (PdfWriter.AllowPrinting | PdfWriter.AllowCopy | PdfWriter.AllowScreenReaders));
                }
                finally
                {
                    reader.Close();
                }
            }
        }
    }
}
