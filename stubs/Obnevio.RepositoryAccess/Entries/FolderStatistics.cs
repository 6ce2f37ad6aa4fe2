// Stand-in for the repository client SDK: counts of what a folder holds.
namespace Obnevio.RepositoryAccess
{
    public partial class FolderStatistics
    {
        internal FolderStatistics(int folders, int documents, int shortcuts)
        {
            ChildFolderCount = folders;
            DocumentCount = documents;
            ShortcutCount = shortcuts;
        }

        public int ChildFolderCount { get; private set; }

        public int DocumentCount { get; private set; }

        public int ShortcutCount { get; private set; }
    }
}
