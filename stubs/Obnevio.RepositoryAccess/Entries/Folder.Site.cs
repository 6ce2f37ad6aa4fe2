// Stand-in for the repository client SDK: a sub folder looked up or created by name.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Folder
    {
        /// <summary>The folder of that name (case ignored) in the parent folder; throws ObjectNotFoundException when there is none.</summary>
        public static FolderInfo GetFolderInfo(FolderInfo parent, string name, ISession session)
        {
            Session s = Entries.Of(session);
            int parentId = parent.Id;
            EntryRecord record = s.Store.Read(data =>
            {
                EntryRecord e = Entries.Children(data, parentId).FirstOrDefault(c => c.Type == EntryType.Folder && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
                if (e == null)
                    throw new ObjectNotFoundException("Folder " + name + " not found.");
                return Entries.GetVisible(data, s, e.Id);
            });
            return (FolderInfo)EntryInfo.Wrap(record, s);
        }

        /// <summary>Creates a folder in the parent folder and gives its id.</summary>
        public static int Create(FolderInfo parent, string name, EntryNameOption option, ISession session)
        {
            FolderInfo folder = new FolderInfo(session);
            folder.Create(parent, name, option);
            return folder.Id;
        }
    }
}
