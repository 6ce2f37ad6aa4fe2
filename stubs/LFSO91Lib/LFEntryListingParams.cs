// Stand-in for the repository's older COM API (LFSO91Lib): what a folder listing shows (its columns) and how it is sorted.
using System.Collections.Generic;

namespace LFSO91Lib
{
    public partial class LFEntryListingParams : ILFListingParams
    {
        /// <summary>The columns in order: a Column_Type, or a template field name.</summary>
        internal readonly List<object> Columns = new List<object>();

        /// <summary>The sort keys in order: a Column_Type or a template field name, with its direction.</summary>
        internal readonly List<KeyValuePair<object, Sort_Direction>> SortBy = new List<KeyValuePair<object, Sort_Direction>>();

        public Entry_Filter TocTypeFilter { get; set; }

        public bool IncludeShortcuts { get; set; } = true;

        public bool GroupByEType { get; set; }

        public bool OmitOldVersions { get; set; }

        /// <summary>
        /// The columns as the older API gives them: numbered from 1 (element 0 holds no column),
        /// a standard column as its Column_Type number (Int32), a template field by its name.
        /// </summary>
        public object ColumnTypes
        {
            get
            {
                var types = new List<object> { -1 };
                foreach (object column in Columns)
                    types.Add(column is Column_Type ? (object)(int)(Column_Type)column : column);
                return types.ToArray();
            }
        }

        public void AddStandardColumn(Column_Type p0)
        {
            Columns.Add(p0);
        }

        public void AddTemplateFieldColumn(string p0)
        {
            Columns.Add(p0);
        }

        public void ClearSortColumns()
        {
            SortBy.Clear();
        }

        public void AddColumnTypeToSortBy(Column_Type p0, Sort_Direction p1)
        {
            SortBy.Add(new KeyValuePair<object, Sort_Direction>(p0, p1));
        }

        public void AddTemplateFieldToSortBy(string p0, Sort_Direction p1)
        {
            SortBy.Add(new KeyValuePair<object, Sort_Direction>(p0, p1));
        }
    }
}
