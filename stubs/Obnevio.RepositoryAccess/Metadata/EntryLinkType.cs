// Stand-in for the repository client SDK: static link type queries.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class EntryLinkType
    {
        public static EntryLinkTypeInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new EntryLinkTypeInfoReader(s.Store.Read(data => data.LinkTypes.Select(r => new EntryLinkTypeInfo(r, s)).ToList()));
        }
    }
}
