// Stand-in for the repository client SDK: the number of columns a data reader reads.
namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfDataReader
    {
        public int FieldCount { get { return m_columns.Length; } }
    }
}
