// Stand-in for the repository client SDK: what a listing holds and whose it is.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBase : IEnumerable<EntryListingRow>
    {
        /// <summary>The rows, first to last.</summary>
        public IEnumerator<EntryListingRow> GetEnumerator()
        {
            for (int row = 1; row <= RowCount; row++)
                yield return GetRowData(row);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>The session the listing was opened with.</summary>
        public ISession Session { get { return m_session; } }

        /// <summary>True when the listing has that system column.</summary>
        public bool IsColumnPresent(SystemColumn column)
        {
            return Columns.Any(c => c.IsSystemColumn && c.ColumnType == column);
        }
    }
}
