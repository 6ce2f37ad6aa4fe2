// Stand-in for the document services SDK: a helper the exporter hands each page image to for stronger compression.
namespace Obnevio.DocumentServices
{
    public interface IImageDecompositionHelper
    {
        /// <summary>Returns the page image to embed: a smaller encoding of it, or the image itself.</summary>
        byte[] CompressPageImage(byte[] image, int quality);
    }
}
