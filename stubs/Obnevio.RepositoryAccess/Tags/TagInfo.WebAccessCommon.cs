// Stand-in for the repository client SDK: a tag seen through its interface.
namespace Obnevio.RepositoryAccess
{
    public partial class TagInfo : ITagInfo
    {
    }
}
