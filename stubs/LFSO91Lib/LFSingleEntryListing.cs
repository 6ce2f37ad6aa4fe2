// Stand-in for the repository's older COM API (LFSO91Lib): the listing of one entry (row 1) with the columns asked for.
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public partial class LFSingleEntryListing
    {
        LFDatabase m_database;
        int m_id;
        LFSingleListingParams m_params;

        internal static LFSingleEntryListing Of(LFDatabase database, int id, LFSingleListingParams columns)
        {
            database.Session.Store.Read(data => Entries.GetVisible(data, database.Session, id));
            return new LFSingleEntryListing { m_database = database, m_id = id, m_params = columns ?? new LFSingleListingParams() };
        }

        /// <summary>The entry's value of the column (null where the entry has none, such as the template of an entry without one).</summary>
        public object get_DatumByColType(int p0, Column_Type p1)
        {
            if (p0 != 1)
                throw new System.ArgumentOutOfRangeException("p0", "A single-entry listing has row 1 only.");
            object value = m_database.Session.Store.Read(data => LFColumns.Value(data, m_database.Session, Entries.Get(data, m_id), p1, null));
            if (LFColumns.StoreColumn(p1) == Obnevio.RepositoryAccess.SystemColumn.TemplateId && value is int && (int)value == 0)
                return null;
            return value;
        }

        /// <summary>The value of column p1 (numbered from 1 in the order the columns were asked for).</summary>
        public object get_Datum(int p0, int p1)
        {
            object column = m_params.Columns[p1 - 1];
            return column is Column_Type ? get_DatumByColType(p0, (Column_Type)column)
                : m_database.Session.Store.Read(data => LFColumns.Value(data, m_database.Session, Entries.Get(data, m_id), column, null));
        }
    }
}
