// Stand-in for the repository client SDK: a listing of entries with chosen columns, sorted; rows and columns count from 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public abstract partial class EntryListingBase : IDisposable
    {
        readonly Session m_session;
        readonly EntryListingBaseSettings m_settings;
        readonly List<EntryRecord> m_rows;
        readonly Dictionary<int, Dictionary<int, object>> m_values = new Dictionary<int, Dictionary<int, object>>();
        readonly Dictionary<int, object> m_systemCache = new Dictionary<int, object>();
        readonly StoreData m_data;

        internal EntryListingBase(Session session, EntryListingBaseSettings settings, StoreData data, IEnumerable<EntryRecord> rows, Dictionary<int, int> hitCounts = null)
        {
            m_session = session;
            m_settings = settings;
            m_data = data;
            HitCounts = hitCounts ?? new Dictionary<int, int>();
            Rights = rows.ToDictionary(e => e.Id, e => Security.EffectiveRights(data, e, session.GetSids(data)));
            m_rows = Sort(rows.ToList());
        }

        internal Dictionary<int, int> HitCounts { get; private set; }

        internal Dictionary<int, int> Rights { get; private set; }

        public EntryListingBaseSettings Settings { get { return m_settings; } }

        public IList<ColumnSpecifier> Columns { get { return m_settings.Columns; } }

        public int RowCount { get { return m_rows.Count; } }

        List<EntryRecord> Sort(List<EntryRecord> rows)
        {
            IEnumerable<EntryRecord> ordered = rows.OrderBy(e => 0);
            if (m_settings.GroupByEntryType)
                ordered = ((IOrderedEnumerable<EntryRecord>)ordered).ThenBy(e => e.Type == EntryType.Folder || e.Type == EntryType.RecordSeries ? 0 : 1);
            ColumnSpecifier sort = m_settings.SortColumn ?? new ColumnSpecifier(SystemColumn.Name);
            Func<EntryRecord, object> key = e => Value(e, sort);
            var comparer = Comparer<object>.Create(CompareValues);
            ordered = m_settings.SortDirection == SortDirection.Descending
                ? ((IOrderedEnumerable<EntryRecord>)ordered).ThenByDescending(key, comparer)
                : ((IOrderedEnumerable<EntryRecord>)ordered).ThenBy(key, comparer);
            return ((IOrderedEnumerable<EntryRecord>)ordered).ThenBy(e => e.Id).ToList();
        }

        static int CompareValues(object a, object b)
        {
            if (a == null || a is DBNull) return (b == null || b is DBNull) ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            if (a is string && b is string) return string.Compare((string)a, (string)b, StringComparison.CurrentCultureIgnoreCase);
            if (a.GetType() == b.GetType() && a is IComparable) return ((IComparable)a).CompareTo(b);
            return string.Compare(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.CurrentCultureIgnoreCase);
        }

        object Value(EntryRecord e, ColumnSpecifier column)
        {
            if (column.IsSystemColumn)
                return ColumnValues.Get(m_data, this, e, column.ColumnType);
            object[] values = FieldValues(e, column.FieldName);
            return values.Length > 0 ? values[0] : null;
        }

        object[] FieldValues(EntryRecord e, string fieldName)
        {
            FieldRecord f = m_data.Fields.FirstOrDefault(x => string.Equals(x.Name, fieldName, StringComparison.OrdinalIgnoreCase));
            List<object> stored;
            if (f == null || !e.Fields.TryGetValue(f.Name, out stored))
                return new object[0];
            return stored.Select(v => FieldValueCollection.Normalize(f, v)).ToArray();
        }

        EntryRecord Row(int row)
        {
            if (row < 1 || row > m_rows.Count)
                throw new ArgumentOutOfRangeException("row");
            return m_rows[row - 1];
        }

        public object GetDatum(int row, SystemColumn column)
        {
            return ColumnValues.Get(m_data, this, Row(row), column);
        }

        public object GetDatum(int row, int columnNumber)
        {
            if (columnNumber < 1 || columnNumber > Columns.Count)
                throw new ArgumentOutOfRangeException("columnNumber");
            return Value(Row(row), Columns[columnNumber - 1]);
        }

        public object GetDatum(int row, string fieldName)
        {
            object[] values = FieldValues(Row(row), fieldName);
            return values.Length > 0 ? values[0] : null;
        }

        public int GetValueCount(int row, string fieldName)
        {
            return FieldValues(Row(row), fieldName).Length;
        }

        public string GetDatumAsString(int row, SystemColumn column)
        {
            return AsString(GetDatum(row, column));
        }

        public string GetDatumAsString(int row, int columnNumber)
        {
            return AsString(GetDatum(row, columnNumber));
        }

        string AsString(object value)
        {
            if (value == null || value is DBNull)
                return "";
            if (value is DateTime)
            {
                SessionLocale locale = m_session.GetSessionLocale();
                return locale.FormatCustom(locale.ToLocalTime((DateTime)value), locale.ShortDatePattern + " " + locale.ShortTimePattern);
            }
            return Convert.ToString(value, m_session.Locale);
        }

        public EntryListingRow GetRowData(int row)
        {
            Row(row);
            return new EntryListingRow(this, row);
        }

        /// <summary>The 1-based number of a listed column, or 0.</summary>
        public int GetColumnNumber(SystemColumn column)
        {
            return Columns.ToList().FindIndex(c => c.IsSystemColumn && c.ColumnType == column) + 1;
        }

        public int GetColumnNumber(string fieldName)
        {
            return Columns.ToList().FindIndex(c => !c.IsSystemColumn && string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) + 1;
        }

        public void Dispose()
        {
        }
    }
}
