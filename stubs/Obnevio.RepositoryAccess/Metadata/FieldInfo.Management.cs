// Stand-in for the repository client SDK: a field definition's id as the management pages send it back.
namespace Obnevio.RepositoryAccess
{
    public partial class FieldInfo
    {
        public FieldInfo(int id) : this()
        {
            Id = id;
        }
    }
}
