using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>The folder at a full path such as "\Folder\Sub", creating the folders of the path that do not exist.</summary>
        public static FolderInfo GetFolderInfo(WARepository repo, string path)
        {
            FolderInfo folder = Folder.GetFolderInfo(1, repo.Session);
            foreach (string name in (path ?? "").Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                FolderInfo child;
                try
                {
                    child = Folder.GetFolderInfo(folder, name, repo.Session);
                }
                catch (ObjectNotFoundException)
                {
                    child = Folder.GetFolderInfo(Folder.Create(folder, name, EntryNameOption.None, repo.Session), repo.Session);
                }
                folder.Dispose();
                folder = child;
            }
            return folder;
        }
    }
}
