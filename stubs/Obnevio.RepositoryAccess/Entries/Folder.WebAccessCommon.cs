// Stand-in for the repository client SDK: folder lookup by path.
namespace Obnevio.RepositoryAccess
{
    public static partial class Folder
    {
        /// <summary>The folder at a full path such as "\Folder\Sub"; throws ObjectNotFoundException when there is none or it is no folder.</summary>
        public static FolderInfo GetFolderInfo(string path, ISession session)
        {
            FolderInfo folder = Entry.GetEntryInfo(path, session) as FolderInfo;
            if (folder == null)
                throw new ObjectNotFoundException("Folder " + path + " not found.");
            return folder;
        }
    }
}
