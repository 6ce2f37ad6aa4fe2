// Stand-in for the repository client SDK: the repository's named users (here: its enabled repository users).
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Admin
{
    public partial class NamedUserDatabase
    {
        readonly Session m_session;

        NamedUserDatabase(Session session)
        {
            m_session = session;
        }

        public static NamedUserDatabase GetFromSession(ISession session)
        {
            return new NamedUserDatabase(Entries.Of(session));
        }

        public ReadOnlyCollection<NamedUser> GetNamedUserCollection()
        {
            return m_session.Store.Read(data => data.Accounts.Where(a => a.IsUser && !a.IsDisabled)
                .Select(a => new NamedUser(a.Name, new SecurityIdentifier(a.Sid))).ToList().AsReadOnly());
        }
    }
}
