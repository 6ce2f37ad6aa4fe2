// Stand-in for the repository client SDK: whether a session's connection to the server is encrypted; the server's version.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        bool IsSecure { get; }
        string ServerVersion { get; }
    }
}
