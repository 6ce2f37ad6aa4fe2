// Stand-in for the repository client SDK: reading an option that may not be set.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        public bool TryGetValue(string name, out string value)
        {
            value = this[name];
            return value != null;
        }
    }
}
