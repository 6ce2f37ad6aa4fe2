// Stand-in for the repository client SDK: what a change of the annotation reasons does.
namespace Obnevio.RepositoryAccess
{
    public enum AnnotationReasonCommandType
    {
        AddAnnotationReason,
        EditAnnotationReason,
        RemoveAnnotationReason,
    }
}
