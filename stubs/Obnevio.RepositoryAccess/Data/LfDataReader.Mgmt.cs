// Stand-in for the repository client SDK: typed reads of a row's columns.
using System;

namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfDataReader
    {
        public bool IsDBNull(int column)
        {
            object value = this[column];
            return value == null || value is DBNull;
        }

        public string GetDataTypeName(int column)
        {
            object value = this[column];
            return value == null ? typeof(string).ToString() : value.GetType().ToString();
        }

        public string GetString(int column)
        {
            return Convert.ToString(this[column], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
