// Stand-in for the repository client SDK: static folder lookups.
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Folder
    {
        public static FolderInfo GetFolderInfo(int folderId, ISession session)
        {
            FolderInfo folder = Entry.GetEntryInfo(folderId, session) as FolderInfo;
            if (folder == null)
                throw new ObjectNotFoundException("Folder " + folderId + " not found.");
            return folder;
        }

        public static FolderInfo GetRootFolder(ISession session)
        {
            return GetFolderInfo(RepositoryStore.RootFolderId, session);
        }
    }
}
