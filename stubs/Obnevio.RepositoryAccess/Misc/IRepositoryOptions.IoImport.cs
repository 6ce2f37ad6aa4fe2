// Stand-in for the repository client SDK: whether the server indexes new pages by itself.
namespace Obnevio.RepositoryAccess
{
    public partial interface IRepositoryOptions
    {
        bool AutomaticallyIndex { get; }
    }
}
