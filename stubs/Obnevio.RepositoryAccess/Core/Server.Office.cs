// Stand-in for the repository client SDK: the port the repository server listens on (the store is reached in-process, so the server's default).
namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        public int Port { get { return 80; } }
    }
}
