// Stand-in for the repository client SDK: a path made of a folder's path and a name.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryPath
    {
        public static string Make(string parent, string name)
        {
            return Merge(parent, name);
        }
    }
}
