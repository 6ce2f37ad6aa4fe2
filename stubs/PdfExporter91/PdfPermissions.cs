// Stand-in for the older document engine (PdfExporter91): the PdfPermissions constants that 015 names; values are the stand-in's own
namespace PdfExporter91
{
    [System.Flags]
    public enum PdfPermissions
    {
        PDFPERMISSION_DISALLOWALL = 1,
    }
}
