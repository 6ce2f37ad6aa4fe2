// Stand-in for the repository client SDK: an image placed on a page.
namespace Obnevio.RepositoryAccess
{
    public class BitmapAnnotation : AnnotationBase
    {
        /// <summary>The image file's bytes.</summary>
        public byte[] ImageData { get; internal set; }
    }
}
