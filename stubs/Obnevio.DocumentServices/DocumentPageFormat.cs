// Stand-in for the document services SDK's DocumentPageFormat: the kinds of page a document import or export writes.
namespace Obnevio.DocumentServices
{
    public enum DocumentPageFormat
    {
        Tif,
        TifJpgCompressed,
        Png,
        JpgCompressed,
        Bmp,
        ColorImage,
        Text
    }
}
