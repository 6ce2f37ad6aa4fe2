// Stand-in for the repository client SDK: a repository user account's record.
namespace Obnevio.RepositoryAccess
{
    public interface IUserInfo : IAccountInfo
    {
    }
}
