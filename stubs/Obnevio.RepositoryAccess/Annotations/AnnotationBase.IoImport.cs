// Stand-in for the repository client SDK: an annotation's id as the import names it.
namespace Obnevio.RepositoryAccess
{
    public partial class AnnotationBase
    {
        public int ItemId { get { return Id; } }
    }
}
