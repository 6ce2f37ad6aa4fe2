// Stand-in for the repository client SDK: more of the server's properties.
using Obnevio.RepositoryAccess.Store;
namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        public Server(ISession session)
            : this(Entries.Of(session))
        {
        }

        /// <summary>Reads the server's settings again.</summary>
        public void Refresh()
        {
            m_store.Read(data => 0);
        }

        /// <summary>The server's serial number, from the store's setting "Serial" ("" when not set).</summary>
        public string Serial
        {
            get
            {
                m_store.Read(data => 0);
                string serial;
                return m_store.Settings.TryGetValue("Serial", out serial) ? serial : "";
            }
        }
    }
}
