// Stand-in for the ComponentArt web controls: the templates a grid column names for its cells and heading.
namespace ComponentArt.Web.UI
{
    public partial class GridColumn
    {
        public string DataCellServerTemplateId { get; set; }
        public string HeadingCellClientTemplateId { get; set; }
    }
}
