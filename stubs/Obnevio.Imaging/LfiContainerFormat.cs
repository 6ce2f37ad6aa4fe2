// Stand-in for the imaging library's file formats an encoder writes.
namespace Obnevio.Imaging
{
    public enum LfiContainerFormat
    {
        Bmp,
        Bitmap = Bmp,
        Gif,
        Jpeg,
        Png,
        Tiff,
        ContainerFormatTiff = Tiff
    }
}
