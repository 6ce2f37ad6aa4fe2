// Stand-in for the repository client SDK: the server's name (the store's setting "ServerName", else localhost) and default repository (setting "DefaultRepository", "" when not set).
namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        public string Name
        {
            get
            {
                m_store.Read(data => 0);
                string name;
                return m_store.Settings.TryGetValue("ServerName", out name) ? name : "localhost";
            }
        }

        public string DefaultRepository
        {
            get
            {
                m_store.Read(data => 0);
                string name;
                return m_store.Settings.TryGetValue("DefaultRepository", out name) ? name : "";
            }
        }
    }
}
