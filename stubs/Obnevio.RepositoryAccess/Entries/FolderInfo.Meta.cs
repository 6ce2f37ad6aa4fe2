// Stand-in for the repository client SDK: whether a folder is a record folder (a folder filed in a record series).
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FolderInfo
    {
        public bool IsRecordFolder
        {
            get
            {
                int id = Id;
                return Session.Store.Read(data =>
                {
                    EntryRecord e = Entries.Get(data, id);
                    while (e.Id != RepositoryStore.RootFolderId && data.Entries.TryGetValue(e.ParentId, out e))
                        if (e.Type == EntryType.RecordSeries)
                            return true;
                    return false;
                });
            }
        }
    }
}
