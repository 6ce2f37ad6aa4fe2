// Stand-in for the repository client SDK: what callers use of a tag.
namespace Obnevio.RepositoryAccess
{
    public interface ITagInfo
    {
        int Id { get; }
        string Name { get; }
    }
}
