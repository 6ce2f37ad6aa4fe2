// Stand-in for the repository client SDK: the tags assigned to an entry.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        public List<AssignedTag> GetAssignedTags()
        {
            int id = Record.Id;
            return m_session.Store.Read(data => Entries.Get(data, id).Tags
                .Select(t => data.Tags.FirstOrDefault(r => r.Id == t)).Where(r => r != null)
                .Select(r => new AssignedTag(r.Id, r.Name, r.IsSecure)).ToList());
        }
    }
}
