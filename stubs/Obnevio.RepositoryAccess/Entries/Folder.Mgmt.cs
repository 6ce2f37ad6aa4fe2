// Stand-in for the repository client SDK: what the folder at a path holds, with the size of its documents' content in the store.
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Folder
    {
        public static FolderStatistics GetStatistics(string path, ISession session)
        {
            FolderInfo folder = GetFolderInfo(path, session);
            FolderStatistics statistics = folder.GetStatistics(EntryDepth.AllDescendents);
            Session s = Entries.Of(session);
            int id = folder.Id;
            int[] ids = s.Store.Read(data => Entries.Descendants(data, id).Select(e => e.Id).ToArray());
            long total = 0;
            foreach (int entryId in ids)
            {
                string dir = s.Store.ContentFolder(entryId);
                if (Directory.Exists(dir))
                    total += Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
            }
            statistics.TotalFileSize = total;
            return statistics;
        }
    }
}
