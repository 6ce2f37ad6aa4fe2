// Stand-in for the repository client SDK: the count of a document's pages that hold an image (where OCR can read text).
namespace Obnevio.RepositoryAccess
{
    public partial class DocumentStatistics
    {
        public int LocationsPageCount { get { return ImagePageCount; } }
    }
}
