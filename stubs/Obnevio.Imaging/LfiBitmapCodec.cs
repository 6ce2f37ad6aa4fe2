// Stand-in for the imaging library's codecs of a frame: the compression a frame is written with.
namespace Obnevio.Imaging
{
    public enum LfiBitmapCodec
    {
        Bmp,
        Gif,
        Jpeg,
        Png,
        /// <summary>TIFF with LZW compression.</summary>
        Tiff,
        /// <summary>Bitonal TIFF with CCITT group 4 compression.</summary>
        TiffG4Fax
    }
}
