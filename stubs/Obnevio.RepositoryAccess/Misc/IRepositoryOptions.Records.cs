// Stand-in for the repository client SDK: reading an option that may not be set.
namespace Obnevio.RepositoryAccess
{
    public partial interface IRepositoryOptions
    {
        bool TryGetValue(string name, out string value);
    }
}
