// Stand-in for the repository client SDK: the rows of the recycle bin.
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial class RecycleBinListing : IEnumerable<RecycleBinListingRow>, System.IDisposable
    {
        readonly List<RecycleBinListingRow> m_rows;

        internal RecycleBinListing(List<RecycleBinListingRow> rows)
        {
            m_rows = rows;
        }

        public int RowCount { get { return m_rows.Count; } }

        /// <summary>The row at this 1-based number.</summary>
        public RecycleBinListingRow GetRow(int row)
        {
            return m_rows[row - 1];
        }

        public IEnumerator<RecycleBinListingRow> GetEnumerator()
        {
            return m_rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
