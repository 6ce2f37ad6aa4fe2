// Stand-in for the repository client SDK: a reason a user can give for an annotation (e.g. a redaction).
namespace Obnevio.RepositoryAccess
{
    public class AnnotationReason
    {
        internal AnnotationReason(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; private set; }
        public string Text { get; private set; }
    }
}
