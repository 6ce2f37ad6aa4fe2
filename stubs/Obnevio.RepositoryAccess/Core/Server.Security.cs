// Stand-in for the repository client SDK: the version of the repository server (the version the sessions report, 11.0.0.0).
namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        public string Version { get { return "11.0.0.0"; } }
    }
}
