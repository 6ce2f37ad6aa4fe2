// Stand-in for the ComponentArt web controls: a data grid rendered as a plain HTML table of its first level.
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ComponentArt.Web.UI
{
    public partial class Grid : WebControl
    {
        private DataTable m_table;

        public Grid() : base(HtmlTextWriterTag.Table)
        {
            Levels = new List<GridLevel> { new GridLevel() };
            ClientTemplates = new List<ClientTemplate>();
            ClientEvents = new GridClientEvents();
            Items = new List<GridItem>();
        }

        public object DataSource { get; set; }
        public List<GridLevel> Levels { get; private set; }
        public List<ClientTemplate> ClientTemplates { get; private set; }
        public GridClientEvents ClientEvents { get; private set; }
        public List<GridItem> Items { get; private set; }
        public string TreeLineImagesFolderUrl { get; set; }
        public int PageSize { get; set; }
        public bool AllowEditing { get; set; }
        public bool AllowMultipleSelect { get; set; }
        public string PagerInfoClientTemplateId { get; set; }

        public string ClientObjectId
        {
            get { return ClientID; }
        }

        private int? m_recordCount;

        /// <summary>The rows bound, unless the page sets the count (of all pages).</summary>
        public int RecordCount
        {
            get { return m_recordCount ?? Items.Count; }
            set { m_recordCount = value; }
        }

        /// <summary>Takes the rows of a DataTable, or of the first table of a DataSet.</summary>
        public override void DataBind()
        {
            DataSet set = DataSource as DataSet;
            m_table = set != null ? set.Tables[0] : (DataTable)DataSource;
            Items.Clear();
            foreach (DataRow row in m_table.Rows)
                Items.Add(new GridItem(row));
        }

        public void Select(GridItem item)
        {
            item.Selected = true;
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (m_table == null) return;
            var columns = new List<GridColumn>();
            foreach (GridColumn column in Levels[0].Columns)
                if (column.Visible) columns.Add(column);
            if (Levels[0].Columns.Count == 0)
                foreach (DataColumn column in m_table.Columns)
                    columns.Add(new GridColumn { DataField = column.ColumnName, HeadingText = column.ColumnName });

            writer.Write("<tr>");
            foreach (GridColumn column in columns)
                writer.Write("<th>" + HttpUtility.HtmlEncode(column.HeadingText) + "</th>");
            writer.Write("</tr>");
            foreach (GridItem item in Items)
            {
                writer.Write(item.Selected ? "<tr class=\"Selected\">" : "<tr>");
                foreach (GridColumn column in columns)
                {
                    object value = m_table.Columns.Contains(column.DataField) ? item.Row[column.DataField] : null;
                    if (column.ColumnType == GridColumnType.CheckBox)
                        writer.Write("<td><input type=\"checkbox\" disabled=\"disabled\"" + (true.Equals(value) ? " checked=\"checked\"" : "") + " /></td>");
                    else
                        writer.Write("<td>" + HttpUtility.HtmlEncode(System.Convert.ToString(value)) + "</td>");
                }
                writer.Write("</tr>");
            }
        }
    }
}
