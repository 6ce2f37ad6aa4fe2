// Stand-in for the repository client SDK: what the web app reads of a page (its id, text and annotations).
using System.IO;

namespace Obnevio.RepositoryAccess
{
    public interface IPageInfo
    {
        long PageId { get; }
        long TextDataSize { get; }
        TextReader ReadTextPagePart();
        AnnotationBase GetAnnotation(int annotationId);
    }
}
