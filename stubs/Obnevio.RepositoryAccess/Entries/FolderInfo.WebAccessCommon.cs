// Stand-in for the repository client SDK: a folder seen through its interface.
namespace Obnevio.RepositoryAccess
{
    public partial class FolderInfo : IFolderInfo
    {
    }
}
