// Stand-in for the repository client SDK: what a recycle bin item is.
namespace Obnevio.RepositoryAccess
{
    public enum RecycleBinObjectType
    {
        Entry = 0,
        Page = 1,
        Edoc = 2,
    }
}
