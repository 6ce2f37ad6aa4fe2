// Stand-in for the repository client SDK: the repository server a session talks to.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        readonly Session m_session;

        public Server(Session session)
        {
            m_session = session;
        }

        /// <summary>The optional server features, from the store's setting "Features" (comma separated).</summary>
        public ICollection<string> Features
        {
            get
            {
                var store = m_session.Store;
                store.Read(data => 0);
                string features;
                store.Settings.TryGetValue("Features", out features);
                return new List<string>((features ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }
}
