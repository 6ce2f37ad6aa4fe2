using System;
using System.Data;

namespace WebAuditReport
{
    /// <summary>
    /// The report site's metadata (App_Data/webaudit.xml): the event groups, the event types with
    /// the audit tables that hold their columns, and the declared report columns. A row is an
    /// element named after its table, its values attributes.
    /// </summary>
    public class WebAuditDataSet : System.Data.DataSet
    {
        public WebAuditDataSet()
        {
            DataSetName = "WebAuditDataSet";
            Tables.Add(new event_groupDataTable());
            Tables.Add(new event_propertyDataTable());
            Tables.Add(new column_propertyDataTable());
            foreach (DataTable table in Tables)
                foreach (DataColumn column in table.Columns)
                    column.ColumnMapping = MappingType.Attribute;
        }

        public event_groupDataTable event_group { get { return (event_groupDataTable)Tables["event_group"]; } }
        public event_propertyDataTable event_property { get { return (event_propertyDataTable)Tables["event_property"]; } }
        public column_propertyDataTable column_property { get { return (column_propertyDataTable)Tables["column_property"]; } }

        public class event_groupDataTable : TypedTableBase<event_groupRow>
        {
            public event_groupDataTable() : base()
            {
                TableName = "event_group";
                Columns.Add("event_group", typeof(string));
                Columns.Add("name", typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new event_groupRow(builder); }
            protected override Type GetRowType() { return typeof(event_groupRow); }
            protected override DataTable CreateInstance() { return new event_groupDataTable(); }
        }

        public class event_groupRow : DataRow
        {
            internal event_groupRow(DataRowBuilder builder) : base(builder) { }
            public string event_group { get { return (string)this["event_group"]; } }
            public string name { get { return Text(this, "name"); } }
        }

        public class event_propertyDataTable : TypedTableBase<event_propertyRow>
        {
            public event_propertyDataTable() : base()
            {
                TableName = "event_property";
                foreach (string column in new[] { "event_type", "name", "event_group", "description", "spec_table_1", "spec_table_2", "spec_table_3", "spec_table_4", "spec_table_5", "exclude_columns" })
                    Columns.Add(column, typeof(string));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new event_propertyRow(builder); }
            protected override Type GetRowType() { return typeof(event_propertyRow); }
            protected override DataTable CreateInstance() { return new event_propertyDataTable(); }
        }

        /// <summary>A missing spec table, description or exclusion list reads as "".</summary>
        public class event_propertyRow : DataRow
        {
            internal event_propertyRow(DataRowBuilder builder) : base(builder) { }
            public string event_type { get { return (string)this["event_type"]; } }
            public string name { get { return Text(this, "name"); } }
            public string event_group { get { return (string)this["event_group"]; } }
            public string description { get { return Text(this, "description"); } }
            public string spec_table_1 { get { return Text(this, "spec_table_1"); } }
            public string spec_table_2 { get { return Text(this, "spec_table_2"); } }
            public string spec_table_3 { get { return Text(this, "spec_table_3"); } }
            public string spec_table_4 { get { return Text(this, "spec_table_4"); } }
            public string spec_table_5 { get { return Text(this, "spec_table_5"); } }
            public string exclude_columns { get { return Text(this, "exclude_columns"); } }
        }

        public class column_propertyDataTable : TypedTableBase<column_propertyRow>
        {
            public column_propertyDataTable() : base()
            {
                TableName = "column_property";
                foreach (string column in new[] { "id", "name", "constraint_type", "disp_filter", "description" })
                    Columns.Add(column, typeof(string));
                foreach (string column in new[] { "viewable", "constrainable", "default_view", "autoselected" })
                    Columns.Add(column, typeof(bool));
                Columns.Add("width", typeof(int));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new column_propertyRow(builder); }
            protected override Type GetRowType() { return typeof(column_propertyRow); }
            protected override DataTable CreateInstance() { return new column_propertyDataTable(); }
        }

        /// <summary>A missing flag reads as false, a missing width as 0.</summary>
        public class column_propertyRow : DataRow
        {
            internal column_propertyRow(DataRowBuilder builder) : base(builder) { }
            public string id { get { return (string)this["id"]; } }
            public string name { get { return Text(this, "name"); } }
            public string constraint_type { get { return (string)this["constraint_type"]; } }
            public string disp_filter { get { return Text(this, "disp_filter"); } }
            public string description { get { return Text(this, "description"); } }
            public bool viewable { get { return Flag(this, "viewable"); } }
            public bool constrainable { get { return Flag(this, "constrainable"); } }
            public bool default_view { get { return Flag(this, "default_view"); } }
            public bool autoselected { get { return Flag(this, "autoselected"); } }
            public int width { get { return IsNull("width") ? 0 : (int)this["width"]; } }
        }

        private static string Text(DataRow row, string column)
        {
            return row.IsNull(column) ? "" : (string)row[column];
        }

        private static bool Flag(DataRow row, string column)
        {
            return !row.IsNull(column) && (bool)row[column];
        }
    }
}
