// Stand-in for the repository client SDK: the bytes the documents under a folder take (pages, text, electronic files, kept versions).
namespace Obnevio.RepositoryAccess
{
    public partial class FolderStatistics
    {
        public long TotalFileSize { get; internal set; }
    }
}
