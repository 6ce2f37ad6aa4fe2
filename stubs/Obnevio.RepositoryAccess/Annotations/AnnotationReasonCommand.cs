// Stand-in for the repository client SDK: one change of the annotation reasons.
namespace Obnevio.RepositoryAccess
{
    public class AnnotationReasonCommand
    {
        public int Id { get; set; }
        public AnnotationReasonCommandType CommandType { get; set; }
        public string Text { get; set; }
        public bool Force { get; set; }
    }
}
