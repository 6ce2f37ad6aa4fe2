// Stand-in for the repository client SDK: the id of a session as the server's session list shows it.
namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public int Id
        {
            get { return SessionInfo.IdOf(Token); }
        }
    }
}
