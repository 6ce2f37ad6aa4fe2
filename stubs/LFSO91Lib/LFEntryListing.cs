// Stand-in for the repository's older COM API (LFSO91Lib): a listing of entries (a folder's children or search results) with its columns, rows numbered from 1.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace LFSO91Lib
{
    public partial class LFEntryListing : ILFObjectListing
    {
        LFDatabase m_database;
        List<int> m_rows = new List<int>();
        LFEntryListingParams m_settings;
        Dictionary<int, int> m_hitCounts;

        internal void Fill(LFDatabase database, IEnumerable<EntryRecord> rows, LFEntryListingParams settings, Dictionary<int, int> hitCounts, StoreData data)
        {
            m_database = database;
            m_settings = settings ?? new LFEntryListingParams();
            m_hitCounts = hitCounts;
            m_rows = LFColumns.Sort(data, database.Session, rows, settings, hitCounts);
        }

        T Read<T>(int row, Func<StoreData, EntryRecord, T> read)
        {
            int id = m_rows[row - 1];
            return m_database.Session.Store.Read(data => read(data, Entries.Get(data, id)));
        }

        public int RowCount
        {
            get { return m_rows.Count; }
        }

        public object ColumnTypes
        {
            get { return m_settings.ColumnTypes; }
        }

        /// <summary>The first row from p1 on whose entry has the name (or id) p0; 0 when there is none.</summary>
        public int GetRowNumberForName(object p0, int p1)
        {
            string name = Convert.ToString(p0);
            for (int row = Math.Max(p1, 1); row <= m_rows.Count; row++)
                if (Read(row, (data, e) => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase) || e.Id.ToString() == name))
                    return row;
            return 0;
        }

        /// <summary>Rows are read from the store when asked for, so there is nothing to load first.</summary>
        public void PreloadData(int p0, int p1)
        {
        }

        public object get_DatumByColType(int p0, Column_Type p1)
        {
            return Read(p0, (data, e) => LFColumns.Value(data, m_database.Session, e, p1, m_hitCounts));
        }

        public string get_DatumByColTypeAsString(int p0, Column_Type p1)
        {
            return AsString(get_DatumByColType(p0, p1));
        }

        /// <summary>The value of the listing's p1-th column (from 1) in row p0.</summary>
        /// <summary>The value in row p0 of column p1 (columns count from 1; column 0 holds nothing).</summary>
        public object get_Datum(int p0, int p1)
        {
            if (p1 == 0)
                return null;
            object column = m_settings.Columns[p1 - 1];
            return Read(p0, (data, e) => LFColumns.Value(data, m_database.Session, e, column, m_hitCounts));
        }

        public string get_DatumAsString(int p0, int p1)
        {
            return AsString(get_Datum(p0, p1));
        }

        public int get_ValueCountByTemplateField(int p0, string p1)
        {
            return Read(p0, (data, e) =>
            {
                List<object> values;
                return e.Fields.TryGetValue(p1, out values) ? values.Count : 0;
            });
        }

        static string AsString(object value)
        {
            var many = value as object[];
            if (many != null)
                return string.Join("; ", many.Select(v => Convert.ToString(v)));
            return value == null ? "" : Convert.ToString(value);
        }

        public void Dispose()
        {
        }
    }
}
