// Stand-in for the repository client SDK: an attachment annotation is an annotation; reading its file under the document's lock.
namespace Obnevio.RepositoryAccess
{
    public partial class AttachmentAnnotation : AnnotationBase
    {
        internal string HeldLockToken;

        /// <summary>Lets the reads act under the document's lock taken elsewhere (by its token).</summary>
        public void ImbueLock(string lockToken)
        {
            HeldLockToken = lockToken;
        }
    }
}
