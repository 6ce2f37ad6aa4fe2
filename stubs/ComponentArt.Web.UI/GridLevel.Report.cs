// Stand-in for the ComponentArt web controls: the order in which a grid level shows its columns.
namespace ComponentArt.Web.UI
{
    public partial class GridLevel
    {
        public string ColumnDisplayOrder { get; set; }
    }
}
