// Stand-in for the repository client SDK: the links an entry has to other entries.
using System.Collections.ObjectModel;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class EntryLink
    {
        /// <summary>The links of which the entry is the source or the target.</summary>
        public static ReadOnlyCollection<IEntryLinkInfo> GetEntryLinks(int entryId, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                Entries.GetVisible(data, s, entryId);
                return data.EntryLinks.Where(l => l.SourceId == entryId || l.TargetId == entryId)
                    .Select(l => (IEntryLinkInfo)new EntryLinkInfo { Id = l.Id, SourceId = l.SourceId, TargetId = l.TargetId, LinkTypeId = l.LinkTypeId, Properties = l.Properties })
                    .ToList().AsReadOnly();
            });
        }
    }
}
