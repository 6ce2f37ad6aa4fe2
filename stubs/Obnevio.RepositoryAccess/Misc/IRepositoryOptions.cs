// Stand-in for the repository client SDK: what callers use of the repository's options.
namespace Obnevio.RepositoryAccess
{
    public interface IRepositoryOptions
    {
    }
}
