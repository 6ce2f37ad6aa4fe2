// Stand-in for the repository client SDK: the comment of an assigned tag (the store keeps none).
namespace Obnevio.RepositoryAccess
{
    public partial class AssignedTag
    {
        public string Comment { get { return ""; } }
    }
}
