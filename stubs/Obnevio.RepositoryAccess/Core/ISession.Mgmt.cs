// Stand-in for the repository client SDK: the id of a session as the server's session list shows it.
namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        int Id { get; }
    }
}
