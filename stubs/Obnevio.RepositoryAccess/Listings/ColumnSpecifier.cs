// Stand-in for the repository client SDK: a listing column, either a system column or a field.
namespace Obnevio.RepositoryAccess
{
    public partial class ColumnSpecifier
    {
        public ColumnSpecifier(SystemColumn column)
        {
            ColumnType = column;
            IsSystemColumn = true;
        }

        public ColumnSpecifier(string fieldName)
        {
            FieldName = fieldName;
            ColumnType = SystemColumn.None;
        }

        public bool IsSystemColumn { get; private set; }

        public SystemColumn ColumnType { get; private set; }

        public string FieldName { get; private set; }

        internal bool Matches(ColumnSpecifier other)
        {
            return IsSystemColumn ? other.IsSystemColumn && other.ColumnType == ColumnType
                : !other.IsSystemColumn && string.Equals(other.FieldName, FieldName, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
