// Stand-in for the repository client SDK: one row of an entry listing.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryListingRow
    {
        readonly EntryListingBase m_listing;
        readonly int m_row;

        internal EntryListingRow(EntryListingBase listing, int row)
        {
            m_listing = listing;
            m_row = row;
        }

        /// <summary>The datum of a system column, listed or not.</summary>
        public object this[SystemColumn column] { get { return m_listing.GetDatum(m_row, column); } }

        /// <summary>The datum of the listing column at this 0-based index.</summary>
        public object this[int columnIndex] { get { return m_listing.GetDatum(m_row, columnIndex + 1); } }

        /// <summary>The (first) value of a field.</summary>
        public object this[string fieldName] { get { return m_listing.GetDatum(m_row, fieldName); } }

        /// <summary>The datum of the listing column at this 1-based number, as text.</summary>
        public string GetDatumAsString(int columnNumber)
        {
            return m_listing.GetDatumAsString(m_row, columnNumber);
        }
    }
}
