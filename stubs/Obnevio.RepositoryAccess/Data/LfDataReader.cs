// Stand-in for the repository client SDK: the rows of a query, read one at a time.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfDataReader : IDisposable
    {
        readonly string[] m_columns;
        readonly List<object[]> m_rows;
        int m_row = -1;

        internal LfDataReader(string[] columns, List<object[]> rows)
        {
            m_columns = columns;
            m_rows = rows;
        }

        public bool Read()
        {
            return ++m_row < m_rows.Count;
        }

        public object this[int column] { get { return m_rows[m_row][column]; } }

        public object this[string column] { get { return m_rows[m_row][Array.IndexOf(m_columns, column.ToLowerInvariant())]; } }

        public void Dispose()
        {
        }
    }
}
