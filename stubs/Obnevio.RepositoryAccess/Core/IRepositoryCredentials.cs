// Stand-in for the repository client SDK: what names a repository to sign in to.
namespace Obnevio.RepositoryAccess
{
    public interface IRepositoryCredentials
    {
        string ServerName { get; }
        string Name { get; }
    }
}
