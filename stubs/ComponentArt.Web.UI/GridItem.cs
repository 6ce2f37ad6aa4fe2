// Stand-in for the ComponentArt web controls: one row of a grid.
using System.Data;

namespace ComponentArt.Web.UI
{
    public partial class GridItem
    {
        public GridItem(DataRow row)
        {
            Row = row;
        }

        public DataRow Row { get; private set; }
        public bool Selected { get; set; }
    }
}
