// Stand-in for the repository client SDK: where restored pages go in their document.
namespace Obnevio.RepositoryAccess
{
    public enum PageRestoreOption
    {
        Append = 0,
        Insert = 1,
        Replace = 2,
    }
}
