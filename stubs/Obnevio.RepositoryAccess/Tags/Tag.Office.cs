// Stand-in for the repository client SDK: the tags the session may assign (the store keeps no tag rights: every tag).
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Tag
    {
        public static IEnumerable<TagInfo> EnumAuthorized(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                s.GetAccount(data);
                return data.Tags.Select(r => new TagInfo(r, s)).ToList();
            });
        }
    }
}
