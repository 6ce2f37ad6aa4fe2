// Stand-in for the repository client SDK: the counts of a search's results by kind of entry.
namespace Obnevio.RepositoryAccess
{
    public class SearchStatistics
    {
        public int DocumentCount { get; set; }
        public int FolderCount { get; set; }
        public int ShortcutCount { get; set; }
    }
}
