// Stand-in for the repository client SDK: what a listing holds and whose it is.
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBase
    {
        /// <summary>The session the listing was opened with.</summary>
        public ISession Session { get { return m_session; } }

        /// <summary>True when the listing has that system column.</summary>
        public bool IsColumnPresent(SystemColumn column)
        {
            return Columns.Any(c => c.IsSystemColumn && c.ColumnType == column);
        }
    }
}
