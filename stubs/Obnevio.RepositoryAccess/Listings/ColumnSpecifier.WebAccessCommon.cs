// Stand-in for the repository client SDK: whether a listing column is a field's.
namespace Obnevio.RepositoryAccess
{
    public partial class ColumnSpecifier
    {
        public bool IsFieldColumn { get { return !IsSystemColumn; } }
    }
}
