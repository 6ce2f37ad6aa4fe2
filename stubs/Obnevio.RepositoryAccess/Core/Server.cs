// Stand-in for the repository client SDK: the repository server a session talks to.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Server
    {
        readonly RepositoryStore m_store;

        public Server(Session session)
        {
            m_store = session.Store;
            m_session = session;
        }

        internal Server(RepositoryStore store)
        {
            m_store = store;
        }

        /// <summary>The optional server features, from the store's setting "Features" (comma separated).</summary>
        public ICollection<string> Features
        {
            get
            {
                m_store.Read(data => 0);
                string features;
                m_store.Settings.TryGetValue("Features", out features);
                return new List<string>((features ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
            }
        }
    }
}
