// Stand-in for the repository client SDK: an entry of a folder by its name.
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        /// <summary>The folder's child of that name (case ignored); null when it has none.</summary>
        public static EntryInfo TryGetEntryInfo(FolderInfo parent, string name, ISession session)
        {
            Session s = Entries.Of(session);
            int id = s.Store.Read(data => Entries.Children(data, parent.Id).Where(c => string.Equals(c.Name, name, System.StringComparison.OrdinalIgnoreCase)).Select(c => c.Id).FirstOrDefault());
            return id == 0 ? null : TryGetEntryInfo(id, session);
        }
    }
}
