using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>The entry by its id (BY_ID) or its path (BY_NAME), as getEntryHandle finds it through the older API.</summary>
        public static EntryInfo GetEntryHandle(string srcLoc, LFDocHandleType ht, WARepository repo)
        {
            if (ht == LFDocHandleType.BY_ID)
            {
                // A non-numeric id makes Convert.ToInt32 throw.
                return Entry.GetEntryInfo(Convert.ToInt32(srcLoc), repo.Session);
            }
            return Entry.GetEntryInfo(srcLoc, repo.Session);
        }

        /// <summary>
        /// The folder at the path, walking it from the root and creating each folder that is
        /// missing (as GetLFFolderEntry does through the older API).
        /// </summary>
        public static FolderInfo GetFolderInfo(WARepository repo, string fullPath)
        {
            FolderInfo folder = Folder.GetFolderInfo(1, repo.Session);
            foreach (string element in (fullPath ?? "").Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                EntryInfo child = Entry.TryGetEntryInfo(folder.Path.TrimEnd('\\') + "\\" + element, repo.Session);
                if (child is FolderInfo)
                {
                    folder = (FolderInfo)child;
                    continue;
                }
                FolderInfo created = new FolderInfo(repo.Session);
                created.Create(folder, element, EntryNameOption.None);
                folder = created;
            }
            return folder;
        }
    }
}
