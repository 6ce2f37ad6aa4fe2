/*
 * Maps internal WA_Document_Format values onto DocumentPageFormat through an extension method,
 * folding several source formats into one target.
 */
using Obnevio.DocumentServices;
using System;

namespace Obnevio.WebAccess.Common
{
    public static class FormatConverter
    {
        /// <summary>
        /// Converts an internal image document type to a DS image document type
        /// </summary>
        public static DocumentPageFormat Convert(this WA_Document_Format fmt)
        {
            // All three TIFF variants become Tif, both PNG variants become Png, and PCX and JPEG
            // XR fall back to the generic ColorImage; TIFF with JPEG compression and plain JPEG
            // get their own compressed targets.
            switch (fmt)
            {
                case WA_Document_Format.DOCUMENT_FORMAT_TIFF:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFG4:
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW: return DocumentPageFormat.Tif;
                case WA_Document_Format.DOCUMENT_FORMAT_PNG: return DocumentPageFormat.Png;
                case WA_Document_Format.DOCUMENT_FORMAT_TEXT: return DocumentPageFormat.Text;
                case WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG: return DocumentPageFormat.TifJpgCompressed;
                case WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG: return DocumentPageFormat.Png;
                case WA_Document_Format.DOCUMENT_FORMAT_JPEG: return DocumentPageFormat.JpgCompressed;
                case WA_Document_Format.DOCUMENT_FORMAT_BMP: return DocumentPageFormat.Bmp;
                case WA_Document_Format.DOCUMENT_FORMAT_PCX:
                case WA_Document_Format.DOCUMENT_FORMAT_JPEGXR:
                    return DocumentPageFormat.ColorImage;
                // Any value not listed throws ArgumentException whose message names the format.
                default:
                    throw new ArgumentException(
                        string.Format("can't convert format {0} to DocumentPageFormat", fmt.ToString()));
            }
        }
    }
}
