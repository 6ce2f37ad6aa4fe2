// Stand-in for the repository client SDK: what callers use of a folder.
namespace Obnevio.RepositoryAccess
{
    public partial interface IFolderInfo
    {
        int Id { get; }
        Session Session { get; }
    }
}
