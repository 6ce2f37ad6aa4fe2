// Stand-in for the repository client SDK: a repository error known only by its number.
namespace Obnevio.RepositoryAccess
{
    public partial class ObnevioRepositoryException
    {
        public ObnevioRepositoryException(int errorCode) : this("Repository error " + errorCode + ".", errorCode)
        {
        }
    }
}
