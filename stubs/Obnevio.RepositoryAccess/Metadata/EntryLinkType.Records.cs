// Stand-in for the repository client SDK: a link type by id.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class EntryLinkType
    {
        public static EntryLinkTypeInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new EntryLinkTypeInfo(RecordRules.Find(data.LinkTypes, r => r.Id == id, "Link type " + id), s));
        }
    }
}
