// Stand-in for the repository client SDK: a stamp placed on a page.
namespace Obnevio.RepositoryAccess
{
    public class StampAnnotation : AnnotationBase
    {
        /// <summary>The stamp's image as placed.</summary>
        public byte[] Bitmap { get; internal set; }
    }
}
