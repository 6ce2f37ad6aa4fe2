// Stand-in for the ComponentArt web controls: a column of a grid level.
namespace ComponentArt.Web.UI
{
    public partial class GridColumn
    {
        public GridColumn()
        {
            Visible = true;
        }

        public string DataField { get; set; }
        public string HeadingText { get; set; }
        public bool Visible { get; set; }
        public string DataCellClientTemplateId { get; set; }
        public GridColumnType ColumnType { get; set; }
        public int Width { get; set; }
        public TextAlign Align { get; set; }
    }
}
