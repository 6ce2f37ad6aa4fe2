// Stand-in for the repository client SDK: whether the session may only read. The store has no retrieval-only accounts.
namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public bool IsReadOnly
        {
            get { return false; }
        }
    }
}
