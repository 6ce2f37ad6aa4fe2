// Stand-in for the repository client SDK: a repository registration names the repository to sign in to.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryRegistration : IRepositoryCredentials
    {
    }
}
