using Obnevio.Imaging;

namespace Obnevio.WebAccess.Common.Imaging
{
    /// <summary>
    /// These values match the same-named members of WA_Document_Format, so a cast between the two
    /// enums keeps each format; values such as 0, 3 and 4 have no counterpart here.
    /// </summary>
    public enum WA_Doc_Img_Format
    {
        // PNG format for storing black and white documents
        DOCUMENT_FORMAT_PNG = 1,

        // PNG format for storing two color black and white documents
        DOCUMENT_FORMAT_TWO_COLOR_PNG = 2,

        // JPG format for converting color document
        DOCUMENT_FORMAT_JPEG = 6,

        // TIFF G4
        DOCUMENT_FORMAT_TIFFG4 = 7,

        // Compressed TIFF format for exporting scanned black and white documents
        DOCUMENT_FORMAT_TIFFLZW = 8,

        // GIF format for converting color documents
        DOCUMENT_FORMAT_GIF = 10,

        // BMP Format for conversion of alias doc
        DOCUMENT_FORMAT_BMP = 13
    }
}
