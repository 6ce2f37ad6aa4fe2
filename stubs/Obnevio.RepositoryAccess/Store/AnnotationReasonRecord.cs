// Stand-in for the repository server's database: an annotation reason.
namespace Obnevio.RepositoryAccess.Store
{
    internal class AnnotationReasonRecord
    {
        public int Id;
        public string Text = "";
    }
}
