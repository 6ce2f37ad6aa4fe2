using System;
using System.Globalization;
using LFSO91Lib;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Resources
{
    /// <summary>
    /// The column texts for listings read through the older repository API (LFSO91Lib): its
    /// column constants name the same columns as the newer API's, whose texts are used.
    /// </summary>
    public static partial class StringTable
    {
        public static string Localize(Column_Type ct)
        {
            SystemColumn? column = ToSystemColumn(ct);
            return column.HasValue ? Localize(column.Value) : GetString("COLUMN_" + ct.ToString().ToUpper());
        }

        public static string Localize(Recycle_Bin_Column ct)
        {
            RecycleBinColumn column;
            return Enum.TryParse(WithoutPrefix(ct.ToString(), "Col_", "RBC_", "Recycle_Bin_Column_"), true, out column)
                ? Localize(column) : GetString("RBCOLUMN_" + ct.ToString().ToUpper());
        }

        public static string ColumnToString(object o, Column_Type type)
        {
            SystemColumn? column = ToSystemColumn(type);
            return column.HasValue ? ColumnToString(o, column.Value) : (o == null ? null : Convert.ToString(o, CultureInfo.CurrentCulture));
        }

        /// <summary>A datum of the older API's listings; dates keep the listing's own text (datumString).</summary>
        public static string ColumnToStringByDatum(object datum, string datumString, Column_Type type)
        {
            if (datum is DBNull || datum == null)
            {
                return null;
            }
            return datum is DateTime ? datumString : ColumnToString(datum, type);
        }

        /// <summary>A datum of a recycle bin listing of the older API.</summary>
        public static string ColumnToString(object o, Recycle_Bin_Column column, Recycle_Bin_Type type)
        {
            if (o is DBNull || o == null)
            {
                return null;
            }
            return Convert.ToString(o, CultureInfo.CurrentCulture);
        }

        /// <summary>The newer API's column of the same name ("Column_CreationTime", "ET_Name" → CreationTime, Name).</summary>
        private static SystemColumn? ToSystemColumn(Column_Type ct)
        {
            SystemColumn column;
            return Enum.TryParse(WithoutPrefix(ct.ToString(), "Column_", "COL_TYPE_", "COL_", "ET_").Replace("_", ""), true, out column) ? column : (SystemColumn?)null;
        }

        private static string WithoutPrefix(string name, params string[] prefixes)
        {
            foreach (string prefix in prefixes)
            {
                if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    return name.Substring(prefix.Length);
                }
            }
            return name;
        }
    }
}
