// Stand-in for the repository client SDK: whether a session's connection to the server is encrypted; the server's version; the user's password change.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        bool IsSecure { get; }
        string ServerVersion { get; }
        void ChangePassword(string oldPassword, string newPassword);
        void Save();
    }
}
