// Stand-in for the repository client SDK: whether a query gave rows, and a column read as a whole number.
using System;

namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfDataReader
    {
        public bool HasRows { get { return m_rows.Count > 0; } }

        public int GetInt32(int column)
        {
            return Convert.ToInt32(this[column]);
        }
    }
}
