// Stand-in for the repository client SDK: the repository a session is connected to.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class Repository
    {
        readonly Session m_session;

        public Repository(Session session)
        {
            m_session = session;
        }

        public string Name { get { return m_session.Store.Name; } }

        public Guid Uuid { get { return new Guid(m_session.Store.Read(data => data.Uuid)); } }

        public Server GetServer()
        {
            return new Server(m_session);
        }
    }
}
