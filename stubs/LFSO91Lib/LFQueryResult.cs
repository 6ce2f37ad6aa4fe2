// Stand-in for the repository's older COM API (LFSO91Lib): the rows of an LFQuery, read one after the other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LFSO91Lib
{
    public partial class LFQueryResult : ILFQueryResult
    {
        readonly string[] m_columns;
        readonly List<Dictionary<string, object>> m_rows;
        int m_row = -1;

        internal LFQueryResult(string[] columns, List<Dictionary<string, object>> rows)
        {
            m_columns = columns;
            m_rows = rows;
            ColumnCount = columns.Length;
        }

        public LFQueryResult()
        {
            m_columns = new string[0];
            m_rows = new List<Dictionary<string, object>>();
        }

        public long ColumnCount { get; set; }

        /// <summary>Moves to the next row; false after the last.</summary>
        public bool Next()
        {
            if (m_row < m_rows.Count)
                m_row++;
            return m_row < m_rows.Count;
        }

        /// <summary>The column at a 1-based position of the select list, in the current row.</summary>
        public LFQueryColumn GetColumnByIndex(int p0)
        {
            return GetColumnByName(m_columns[p0 - 1]);
        }

        public LFQueryColumn GetColumnByName(string p0)
        {
            if (m_row < 0 || m_row >= m_rows.Count)
                throw new InvalidOperationException("There is no current row.");
            string name = p0.ToLowerInvariant();
            if (!m_columns.Contains(name))
                throw new ArgumentException("The query does not select " + p0 + ".");
            object value = m_rows[m_row][name];
            var column = new LFQueryColumn { IsNull = value == null };
            if (value != null)
            {
                column.String = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                column.Date = value is DateTime ? value : null;
                column.Decimal = value is double ? value : (value is int ? (object)(double)(int)value : null);
                column.Int8 = value is int ? (object)(long)(int)value : null;
                column.Int = value is int ? (int)value : (value is double ? (int)(double)value : 0);
            }
            return column;
        }
    }
}
