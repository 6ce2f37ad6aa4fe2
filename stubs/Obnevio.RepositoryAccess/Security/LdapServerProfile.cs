// Stand-in for the repository client SDK: static directory server profile queries.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class LdapServerProfile
    {
        public static LdapServerProfileInfoReader EnumLdapServerProfiles(ISession session)
        {
            Session s = Entries.Of(session);
            return new LdapServerProfileInfoReader(s.Store.Read(data => data.LdapServerProfiles.Select(r => new LdapServerProfileInfo(r).Load(data, r, s)).ToList()));
        }
    }
}
