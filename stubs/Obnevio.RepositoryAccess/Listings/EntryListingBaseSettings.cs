// Stand-in for the repository client SDK: the columns and sort order of an entry listing.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBaseSettings
    {
        readonly List<ColumnSpecifier> m_columns = new List<ColumnSpecifier>();

        protected EntryListingBaseSettings()
        {
            SortDirection = SortDirection.Ascending;
        }

        public IList<ColumnSpecifier> Columns { get { return m_columns; } }

        /// <summary>Lists folders before documents and shortcuts.</summary>
        public bool GroupByEntryType { get; set; }

        public bool OmitOldVersions { get; set; }

        public ColumnSpecifier SortColumn { get; set; }

        public SortDirection SortDirection { get; set; }

        public void AddColumn(ColumnSpecifier column)
        {
            foreach (ColumnSpecifier c in m_columns)
                if (c.Matches(column))
                    return;
            m_columns.Add(column);
        }

        public void AddColumn(SystemColumn column)
        {
            AddColumn(new ColumnSpecifier(column));
        }

        public void AddColumn(string fieldName)
        {
            AddColumn(new ColumnSpecifier(fieldName));
        }

        public void SetSortColumn(ColumnSpecifier column, SortDirection direction)
        {
            SortColumn = column;
            SortDirection = direction;
        }
    }
}
