namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The page image formats the e-mail basket's dialog offers; each is the number of the same
    /// format in WA_Document_Format, which the dialog's choice is read back as.
    /// </summary>
    public enum DocImageFormat
    {
        Pdf = WA_Document_Format.DOCUMENT_FORMAT_PDF,
        TiffLzw = WA_Document_Format.DOCUMENT_FORMAT_TIFFLZW,
        TiffG4 = WA_Document_Format.DOCUMENT_FORMAT_TIFFG4,
        TiffJpeg = WA_Document_Format.DOCUMENT_FORMAT_TIFFJPEG,
        Bmp = WA_Document_Format.DOCUMENT_FORMAT_BMP,
        Png = WA_Document_Format.DOCUMENT_FORMAT_PNG,
        Png2Color = WA_Document_Format.DOCUMENT_FORMAT_TWO_COLOR_PNG,
        Jpeg2000 = WA_Document_Format.DOCUMENT_FORMAT_JPEG,
    }
}
