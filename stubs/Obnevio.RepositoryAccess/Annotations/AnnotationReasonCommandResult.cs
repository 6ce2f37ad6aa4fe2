// Stand-in for the repository client SDK: the outcome of one change of the annotation reasons (ErrorCode 0 when it was made).
namespace Obnevio.RepositoryAccess
{
    public class AnnotationReasonCommandResult
    {
        internal AnnotationReasonCommandResult(int id, int errorCode)
        {
            Id = id;
            ErrorCode = errorCode;
        }

        public int Id { get; private set; }
        public int ErrorCode { get; private set; }
    }
}
