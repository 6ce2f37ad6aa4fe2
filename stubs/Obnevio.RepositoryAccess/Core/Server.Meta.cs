// Stand-in for the repository client SDK: the server's version (the stand-in plays version 11.0, as Session.ServerVersionNumber tells).
namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        public string Version { get { return "11.0.0.0"; } }
    }
}
